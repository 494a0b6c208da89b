// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A light source; the stand-in lights nothing.
    /// </summary>
    public class Light : Behaviour
    {
        #region Fields
        float m_intensity = 1f;
        float m_range = 10f;
        Color m_color = Color.white;
        #endregion

        #region Properties
        public float intensity
        {
            get { return m_intensity; }
            set { m_intensity = value; }
        }

        public float range
        {
            get { return m_range; }
            set { m_range = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
        #endregion
    }
}
