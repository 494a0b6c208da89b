// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// The display; its size is set by the host (EngineLoop.SetScreenSize), 1024x768 by default.
    /// </summary>
    public static class Screen
    {
        #region Fields
        const int DefaultWidth = 1024;
        const int DefaultHeight = 768;
        const float DefaultDpi = 160f;

        static int m_width = DefaultWidth;
        static int m_height = DefaultHeight;
        static float m_dpi = DefaultDpi;
        static int m_sleepTimeout = SleepTimeout.SystemSetting;
        #endregion

        #region Properties
        public static int width { get { return m_width; } }
        public static int height { get { return m_height; } }
        public static float dpi { get { return m_dpi; } }

        public static int sleepTimeout
        {
            get { return m_sleepTimeout; }
            set { m_sleepTimeout = value; }
        }
        #endregion

        #region Driver
        internal static void SetSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        internal static void SetDpi(float dpi)
        {
            m_dpi = dpi;
        }

        internal static void Reset()
        {
            m_width = DefaultWidth;
            m_height = DefaultHeight;
            m_dpi = DefaultDpi;
            m_sleepTimeout = SleepTimeout.SystemSetting;
        }
        #endregion
    }
}
