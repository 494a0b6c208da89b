// Part of the plain stand-in for the Unity engine.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 2D rectangle given by x, y, width and height (y grows downwards in GUI space).
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        #region Fields
        float m_x;
        float m_y;
        float m_width;
        float m_height;
        #endregion

        #region Construction
        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public static Rect zero
        {
            get { return new Rect(0f, 0f, 0f, 0f); }
        }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
        {
            return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        }
        #endregion

        #region Properties
        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }

        public Vector2 position
        {
            get { return new Vector2(m_x, m_y); }
            set { m_x = value.x; m_y = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(m_width, m_height); }
            set { m_width = value.x; m_height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); }
            set { m_x = value.x - m_width / 2f; m_y = value.y - m_height / 2f; }
        }

        public float xMin
        {
            get { return m_x; }
            set { float oldMax = xMax; m_x = value; m_width = oldMax - m_x; }
        }

        public float yMin
        {
            get { return m_y; }
            set { float oldMax = yMax; m_y = value; m_height = oldMax - m_y; }
        }

        public float xMax
        {
            get { return m_width + m_x; }
            set { m_width = value - m_x; }
        }

        public float yMax
        {
            get { return m_height + m_y; }
            set { m_height = value - m_y; }
        }
        #endregion

        #region Methods
        /// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public bool Overlaps(Rect other)
        {
            return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
        }

        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect other)
        {
            return m_x.Equals(other.m_x) && m_y.Equals(other.m_y) && m_width.Equals(other.m_width) && m_height.Equals(other.m_height);
        }

        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return HashCode.Combine(m_x, m_y, m_width, m_height); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
        #endregion
    }
}
