// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Priority of background loading (values as in Unity).
    /// </summary>
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }
}
