// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and is false in a bool context.
    /// </summary>
    public class Object
    {
        #region Fields
        static int m_nextInstanceId;

        int m_instanceId;
        string m_name = string.Empty;
        bool m_destroyed;
        bool m_destroying;
        bool m_isAsset;
        #endregion

        #region Construction
        public Object()
        {
            m_instanceId = Interlocked.Increment(ref m_nextInstanceId);
        }
        #endregion

        #region Properties
        /// <summary>The object's name; a component shares the name of its GameObject.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value ?? string.Empty;
        }

        internal bool isDestroyed
        {
            get { return m_destroyed; }
        }

        internal bool isAsset
        {
            get { return m_isAsset; }
            set { m_isAsset = value; }
        }

        internal bool destroying
        {
            get { return m_destroying; }
            set { m_destroying = value; }
        }

        internal void MarkDestroyed()
        {
            m_destroyed = true;
        }
        #endregion

        #region Identity
        /// <summary>A number unique to this object within the process.</summary>
        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
                return false;
            return CompareObjects(this, o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsAlive(Object o)
        {
            return !(o is null) && !o.m_destroyed;
        }

        static bool CompareObjects(Object a, Object b)
        {
            bool aNull = a is null;
            bool bNull = b is null;
            if (aNull && bNull)
                return true;
            if (bNull)
                return a.m_destroyed;
            if (aNull)
                return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = Interlocked.Increment(ref m_nextInstanceId);
            copy.m_destroyed = false;
            copy.m_destroying = false;
            copy.m_isAsset = false;
            return copy;
        }
        #endregion

        #region Destruction
        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object once <paramref name="t"/> seconds of game time have passed (at a frame's end).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
                return;
            if (obj.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Destroys the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj))
                return;
            if (obj.m_isAsset && !allowDestroyingAssets)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Keeps the object's root GameObject when a new scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component)
                go = ((Component)target).gameObject;
            if (!IsAlive(go))
                return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        #endregion

        #region Finding
        /// <summary>The first active scene object of the type (never a prefab asset).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineLoop.FindSceneObjects(type, true))
                return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        /// <summary>All active scene objects of the type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(EngineLoop.FindSceneObjects(type, false)).ToArray();
        }
        #endregion

        #region Instantiation
        /// <summary>Clones a GameObject (or a component's GameObject) with children and serialized fields, then runs Awake.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, parent);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation, null);
        }
        #endregion
    }
}
