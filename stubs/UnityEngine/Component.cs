// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        #region Fields
        GameObject m_gameObject;
        bool m_awoken;
        bool m_started;
        #endregion

        #region Properties
        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject is null ? null : m_gameObject.transform; }
        }

        internal override string GetName()
        {
            return m_gameObject is null ? base.GetName() : m_gameObject.name;
        }

        internal override void SetName(string value)
        {
            if (m_gameObject is null)
                base.SetName(value);
            else
                m_gameObject.name = value;
        }

        internal bool awoken
        {
            get { return m_awoken; }
            set { m_awoken = value; }
        }

        internal bool started
        {
            get { return m_started; }
            set { m_started = value; }
        }

        internal void Attach(GameObject go)
        {
            m_gameObject = go;
            isAsset = go.isAsset;
        }
        #endregion

        #region Components
        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }
        #endregion
    }
}
