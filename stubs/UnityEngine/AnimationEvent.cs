// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// The argument of a function called by name from an animation clip.
    /// </summary>
    public sealed class AnimationEvent
    {
        #region Properties
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        #endregion
    }
}
