// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// The phase of a finger touch.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>
    /// One finger on the screen during a frame (screen pixels, origin bottom-left).
    /// </summary>
    public struct Touch
    {
        #region Properties
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        #endregion
    }
}
