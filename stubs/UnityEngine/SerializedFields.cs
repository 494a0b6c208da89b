// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Unity's serialization rules, shared by Instantiate and Resources. A game type's field is serialized when it is public
	/// or [SerializeField], not static/readonly/[NonSerialized], and of a serializable type: a primitive, enum, string,
	/// engine struct, UnityEngine.Object, [Serializable] class or struct, or a 1-D array or List of those. Engine (stand-in)
	/// types keep their state in fields, all copied by Instantiate except [NonSerialized] ones.
	/// </summary>
	internal static class SerializedFields
	{
		internal const int MaxDepth = 10;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> m_serialized = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;
		internal static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && IsEngineType(t);

		/// <summary>The element type of a 1-D array or List, else null.</summary>
		internal static Type ItemType(Type t) => t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
			: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		static bool IsSerializable(Type t, bool container = true) =>
			IsSimple(t) || typeof(Object).IsAssignableFrom(t) || (ItemType(t) is Type item ? container && IsSerializable(item, false) : IsPlain(t));

		/// <summary>A [Serializable] class or struct of the game (not an engine object, delegate, array or System type).</summary>
		internal static bool IsPlain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsPrimitive && !t.IsEnum && !t.IsArray && !(t.Namespace ?? "").StartsWith("System");

		/// <summary>The serialized fields of a game type, nearest the type first, stopping at engine types.</summary>
		internal static FieldInfo[] Of(Type type)
		{
			if (m_serialized.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
				list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
			return m_serialized[type] = list.ToArray();
		}

		/// <summary>What Instantiate copies of a component: serialized fields of game levels (false) and state fields of engine levels (true).</summary>
		internal static IEnumerable<(FieldInfo, bool)> Copyable(Type type)
		{
			foreach (FieldInfo f in Of(type))
				yield return (f, false);
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				if (IsEngineType(t))
					foreach (FieldInfo f in t.GetFields(Declared))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
							yield return (f, true);
		}

		internal static object CreateInstance(Type t) => t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		/// <summary>What Unity puts where a serialized value is missing: "" for strings, empty arrays and lists, new [Serializable] objects.</summary>
		internal static object NewDefault(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || ItemType(t) != null)
				return Activator.CreateInstance(t);
			if (!IsPlain(t) || depth >= MaxDepth)
				return null;
			object o = CreateInstance(t);
			Normalize(o, depth + 1);
			return o;
		}

		/// <summary>Replaces missing serialized values of a game object (and of the plain objects it holds) with Unity's defaults.</summary>
		internal static void Normalize(object target, int depth)
		{
			if (depth > MaxDepth)
				return;
			foreach (FieldInfo f in Of(target.GetType()))
			{
				Type ft = f.FieldType, item = ItemType(ft);
				object v = f.GetValue(target);
				if (typeof(Object).IsAssignableFrom(ft) || ft.IsValueType)
					continue;
				if (v == null)
					f.SetValue(target, NewDefault(ft, depth));
				else if (item == null && IsPlain(ft))
					Normalize(v, depth + 1);
				else if (item != null && IsPlain(item) && !item.IsValueType)
				{
					IList items = (IList)v;
					for (int i = 0; i < items.Count; i++)
						if (items[i] == null)
							items[i] = NewDefault(item, depth + 1);
						else
							Normalize(items[i], depth + 1);
				}
			}
		}
	}
}
