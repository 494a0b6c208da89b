// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// Frame timing, advanced by EngineLoop.RunFrame (all times are simulated from the frame deltas).
    /// </summary>
    public static class Time
    {
        #region Fields
        static float m_deltaTime;
        static float m_unscaledDeltaTime;
        static float m_time;
        static float m_unscaledTime;
        static float m_realtimeSinceStartup;
        static float m_timeScale = 1f;
        static int m_frameCount;
        #endregion

        #region Properties
        /// <summary>Seconds the last frame took, scaled by timeScale.</summary>
        public static float deltaTime { get { return m_deltaTime; } }
        public static float unscaledDeltaTime { get { return m_unscaledDeltaTime; } }

        /// <summary>Scaled game time since the start.</summary>
        public static float time { get { return m_time; } }
        public static float unscaledTime { get { return m_unscaledTime; } }
        public static float realtimeSinceStartup { get { return m_realtimeSinceStartup; } }
        public static float timeSinceLevelLoad { get { return m_time; } }
        public static int frameCount { get { return m_frameCount; } }

        public static float timeScale
        {
            get { return m_timeScale; }
            set { m_timeScale = value < 0f ? 0f : value; }
        }
        #endregion

        #region Driver
        internal static void Advance(float dt)
        {
            m_frameCount++;
            m_unscaledDeltaTime = dt;
            m_deltaTime = dt * m_timeScale;
            m_time += m_deltaTime;
            m_unscaledTime += dt;
            m_realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            m_deltaTime = 0f;
            m_unscaledDeltaTime = 0f;
            m_time = 0f;
            m_unscaledTime = 0f;
            m_realtimeSinceStartup = 0f;
            m_timeScale = 1f;
            m_frameCount = 0;
        }
        #endregion
    }
}
