// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An entity in a scene (or, when loaded from Resources, a prefab asset outside every scene) holding components.
    /// </summary>
    public sealed class GameObject : Object
    {
        #region Fields
        readonly List<Component> m_components = new List<Component>();
        Transform m_transform;
        bool m_activeSelf = true;
        int m_layer;
        bool m_inScene;
        bool m_dontDestroyOnLoad;
        #endregion

        #region Construction
        /// <summary>Creates a scene object named "New Game Object".</summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>Creates a scene object.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>Creates a scene object and adds the components (their Awake runs).</summary>
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.Attach(this);
            m_components.Add(m_transform);
            if (inScene)
            {
                m_inScene = true;
                EngineLoop.RegisterSceneObject(this);
            }
            else
            {
                isAsset = true;
            }
        }
        #endregion

        #region Properties
        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        /// <summary>True when this object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf)
                    return false;
                Transform parent = m_transform.parent;
                return parent is null || parent.gameObject.activeInHierarchy;
            }
        }

        internal bool inScene
        {
            get { return m_inScene; }
        }

        internal bool dontDestroyOnLoad
        {
            get { return m_dontDestroyOnLoad; }
            set { m_dontDestroyOnLoad = value; }
        }

        internal List<Component> components
        {
            get { return m_components; }
        }
        #endregion

        #region Activation
        /// <summary>Activates or deactivates the object; activation runs Awake on components not yet awoken.</summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            m_activeSelf = value;
            if (!m_inScene)
                return;
            if (value)
            {
                if (activeInHierarchy)
                    EngineLoop.AwakeTree(this);
            }
            else
            {
                EngineLoop.StopCoroutinesInTree(this);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            m_activeSelf = value;
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of the type; its Awake runs at once when the object is active in a scene.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentInternal(componentType);
            if (c is null)
                return null;
            if (m_inScene && activeInHierarchy)
                EngineLoop.AwakeComponent(c);
            return c;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: a GameObject has exactly one Transform");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            m_components.Add(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            m_components.Remove(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        /// <summary>The first live component of the type (or implementing the interface) on this object.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (IsAlive(c) && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (IsAlive(c) && c is T)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth-first search of this object and its children (active ones unless includeInactive).</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component own = GetComponent(type);
            if (!(own is null))
                return own;
            for (int i = 0; i < m_transform.childCount; i++)
            {
                Component c = m_transform.GetChild(i).gameObject.GetComponentInChildren(type, includeInactive);
                if (!(c is null))
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < m_transform.childCount; i++)
                m_transform.GetChild(i).gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; !(t is null); t = t.parent)
            {
                Component c = t.gameObject.GetComponent(typeof(T));
                if (!(c is null))
                    return (T)(object)c;
            }
            return default(T);
        }
        #endregion
    }
}
