// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// The ears of the scene; only the global volume and pause are kept.
    /// </summary>
    public class AudioListener : Behaviour
    {
        #region Properties
        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }
        #endregion
    }
}
