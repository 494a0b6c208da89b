// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene, known by its name only; scenes hold nothing of their own in the stand-in.
    /// </summary>
    public struct Scene : IEquatable<Scene>
    {
        #region Fields
        readonly string m_name;
        readonly int m_handle;
        #endregion

        #region Construction
        internal Scene(string name, int handle)
        {
            m_name = name;
            m_handle = handle;
        }
        #endregion

        #region Properties
        public string name
        {
            get { return m_name; }
        }

        /// <summary>Scenes are not listed in build settings here, so this is always -1.</summary>
        public int buildIndex
        {
            get { return -1; }
        }

        public bool isLoaded
        {
            get { return m_name != null; }
        }

        public int handle
        {
            get { return m_handle; }
        }

        public bool IsValid()
        {
            return m_name != null;
        }
        #endregion

        #region Equality
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public bool Equals(Scene other) { return m_handle == other.m_handle; }
        public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
        public override int GetHashCode() { return m_handle; }
        #endregion
    }
}
