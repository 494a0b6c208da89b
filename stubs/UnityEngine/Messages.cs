// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Finds engine messages (Awake, Update, OnDestroy, ...) by name, private and inherited ones too, and calls them.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> m_cache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The instance method of that name taking no parameter or one, nearest the type first.</summary>
		static MethodInfo Find(Type type, string name)
		{
			if (m_cache.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
			return m_cache[(type, name)] = found;
		}

		/// <summary>Calls the MonoBehaviour's message (with the argument when it takes one); returns what it returned.</summary>
		internal static object Invoke(object target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name);
			ParameterInfo[] ps = m?.GetParameters();
			if (m == null || ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(arg))
				return null;
			try
			{
				return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>Sends the message to every awoken MonoBehaviour of the scene object.</summary>
		internal static void Send(GameObject go, string name, object arg)
		{
			if (go && go.inScene)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && c && c.awoken)
						Invoke(c, name, arg);
		}
	}
}
