// Part of the plain stand-in for the Unity engine.

namespace UnityEngine.iOS
{
    /// <summary>
    /// Styles of the iOS activity indicator (values as in Unity).
    /// </summary>
    public enum ActivityIndicatorStyle
    {
        DontShow = -1,
        WhiteLarge = 0,
        White = 1,
        Gray = 2,
    }
}
