// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyboard, mouse and touch state of the current frame, set by the host through EngineLoop and cleared after the frame.
    /// </summary>
    public static class Input
    {
        #region Fields
        static readonly HashSet<KeyCode> m_keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> m_keysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> m_keysUp = new HashSet<KeyCode>();
        static readonly List<Touch> m_touches = new List<Touch>();
        static readonly bool[] m_mouseDown = new bool[3];
        static readonly bool[] m_mouseHeld = new bool[3];
        static readonly bool[] m_mouseUp = new bool[3];
        static Vector3 m_mousePosition;
        #endregion

        #region Keys
        public static bool GetKeyDown(KeyCode key) { return m_keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return m_keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return m_keysUp.Contains(key); }

        public static bool anyKey
        {
            get { return m_keysHeld.Count > 0 || m_mouseHeld[0] || m_mouseHeld[1] || m_mouseHeld[2]; }
        }

        public static bool anyKeyDown
        {
            get { return m_keysDown.Count > 0 || m_mouseDown[0] || m_mouseDown[1] || m_mouseDown[2]; }
        }
        #endregion

        #region Touches
        public static int touchCount
        {
            get { return m_touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return m_touches[index];
        }

        public static Touch[] touches
        {
            get { return m_touches.ToArray(); }
        }

        public static bool touchSupported
        {
            get { return true; }
        }

        public static bool multiTouchEnabled { get; set; } = true;
        #endregion

        #region Mouse
        public static Vector3 mousePosition
        {
            get { return m_mousePosition; }
        }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && m_mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && m_mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && m_mouseUp[button]; }
        #endregion

        #region Driver
        internal static void SetKey(KeyCode key, bool down, bool held, bool up)
        {
            if (down)
                m_keysDown.Add(key);
            if (held)
                m_keysHeld.Add(key);
            if (up)
                m_keysUp.Add(key);
        }

        internal static void AddTouch(Touch touch)
        {
            m_touches.Add(touch);
        }

        internal static void SetMousePosition(Vector3 position)
        {
            m_mousePosition = position;
        }

        internal static void SetMouseButton(int button, bool down, bool held, bool up)
        {
            if (button < 0 || button >= 3)
                return;
            m_mouseDown[button] |= down;
            m_mouseHeld[button] |= held;
            m_mouseUp[button] |= up;
        }

        internal static void EndFrame()
        {
            m_keysDown.Clear();
            m_keysHeld.Clear();
            m_keysUp.Clear();
            m_touches.Clear();
            for (int i = 0; i < 3; i++)
                m_mouseDown[i] = m_mouseHeld[i] = m_mouseUp[i] = false;
        }

        internal static void Clear()
        {
            EndFrame();
            m_mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
        #endregion
    }
}
