// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Styles of the Android activity indicator (values as in Unity).
    /// </summary>
    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3,
    }

    /// <summary>
    /// Device services of handhelds; the activity indicator's state is visible through EngineLoop.activityIndicatorVisible.
    /// </summary>
    public static class Handheld
    {
        #region Fields
        static int m_style;
        #endregion

        #region Methods
        public static void SetActivityIndicatorStyle(iOS.ActivityIndicatorStyle style)
        {
            m_style = (int)style;
        }

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
            m_style = (int)style;
        }

        public static int GetActivityIndicatorStyle()
        {
            return m_style;
        }

        /// <summary>Shows the indicator unless its style is DontShow.</summary>
        public static void StartActivityIndicator()
        {
            EngineLoop.SetActivityIndicator(m_style >= 0);
        }

        public static void StopActivityIndicator()
        {
            EngineLoop.SetActivityIndicator(false);
        }

        public static void Vibrate()
        {
        }
        #endregion
    }
}
