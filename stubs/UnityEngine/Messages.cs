// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Finds engine messages (Awake, Update, OnDestroy, ...) by name, private and inherited ones too, and calls them.
    /// </summary>
    internal static class Messages
    {
        #region Fields
        static readonly Dictionary<(Type, string), MethodInfo> m_cache = new Dictionary<(Type, string), MethodInfo>();
        static readonly object[] m_noArgs = new object[0];
        #endregion

        #region Lookup
        /// <summary>The instance method of that name taking no parameter or one, nearest the type first.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            lock (m_cache)
            {
                if (m_cache.TryGetValue((type, name), out found))
                    return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
                        continue;
                    found = m;
                    break;
                }
            }
            lock (m_cache)
                m_cache[(type, name)] = found;
            return found;
        }
        #endregion

        #region Sending
        /// <summary>Calls the message on the target if it has it; returns what it returned.</summary>
        internal static object Invoke(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
                return null;
            return Call(target, m, m_noArgs);
        }

        /// <summary>Calls the message with one argument (or none, if the method takes none).</summary>
        internal static object Invoke(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                return null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
                return null;
            return Call(target, m, ps.Length == 0 ? m_noArgs : new object[] { arg });
        }

        /// <summary>Sends the message to every awoken MonoBehaviour of the scene object.</summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            if (!Object.IsAlive(go) || !go.inScene)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && Object.IsAlive(c) && c.awoken)
                    Invoke(c, name, arg);
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Debug.LogException(inner);
                if (EngineLoop.rethrowExceptions)
                    ExceptionDispatchInfo.Capture(inner).Throw();
                return null;
            }
        }
        #endregion
    }
}
