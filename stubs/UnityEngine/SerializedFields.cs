// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serialization rules, shared by Instantiate and the Resources reader. A game type's field is serialized when
    /// it is public or [SerializeField], not static/readonly/[NonSerialized], and of a serializable type: a primitive,
    /// enum, string, engine struct, UnityEngine.Object, [Serializable] class or struct, or a 1-D array or List of those.
    /// Engine (stand-in) types keep their state in m_ fields, all copied except [NonSerialized] ones.
    /// </summary>
    internal static class SerializedFields
    {
        #region Fields
        internal const int MaxDepth = 10;

        static readonly Assembly m_engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> m_serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, (FieldInfo, bool)[]> m_copyable = new Dictionary<Type, (FieldInfo, bool)[]>();
        #endregion

        #region Types
        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == m_engine;
        }

        internal static bool IsSerializableType(Type t)
        {
            return IsSerializableType(t, true);
        }

        static bool IsSerializableType(Type t, bool allowContainer)
        {
            if (t.IsPrimitive)
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsEnum || t == typeof(string) || t == typeof(decimal))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsValueType && IsEngineType(t))
                return true;
            if (t.IsArray)
                return allowContainer && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            Type element;
            if (IsList(t, out element))
                return allowContainer && IsSerializableType(element, false);
            return IsPlainSerializable(t);
        }

        /// <summary>A [Serializable] class or struct of the game (not an engine object, delegate or System type).</summary>
        internal static bool IsPlainSerializable(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t.IsPrimitive || t.IsEnum || t.IsArray)
                return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")))
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsNonSerialized(FieldInfo f)
        {
            return f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        internal static bool IsList(Type t, out Type element)
        {
            element = null;
            if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(List<>))
                return false;
            element = t.GetGenericArguments()[0];
            return true;
        }

        internal static bool IsSimple(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || (t.IsValueType && IsEngineType(t));
        }
        #endregion

        #region Field lists
        /// <summary>The serialized fields of a game type, nearest the type first, stopping at engine types.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (m_serialized)
            {
                FieldInfo[] fields;
                if (m_serialized.TryGetValue(type, out fields))
                    return fields;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f))
                            list.Add(f);
                fields = list.ToArray();
                m_serialized[type] = fields;
                return fields;
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || IsNonSerialized(f))
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                return false;
            return IsSerializableType(f.FieldType);
        }

        /// <summary>What Instantiate copies: serialized fields of game levels (false) and state fields of engine levels (true).</summary>
        internal static (FieldInfo, bool)[] Copyable(Type type)
        {
            lock (m_copyable)
            {
                (FieldInfo, bool)[] fields;
                if (m_copyable.TryGetValue(type, out fields))
                    return fields;
                List<(FieldInfo, bool)> list = new List<(FieldInfo, bool)>();
                foreach (FieldInfo f in Of(type))
                    list.Add((f, false));
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    if (!IsEngineType(t))
                        continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!IsNonSerialized(f) && !f.IsInitOnly)
                            list.Add((f, true));
                }
                fields = list.ToArray();
                m_copyable[type] = fields;
                return fields;
            }
        }
        #endregion

        #region Defaults
        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>What Unity puts where a serialized value is missing: "" for strings, empty arrays and lists, new [Serializable] objects.</summary>
        internal static object NewDefault(Type t, int depth)
        {
            if (t == typeof(string))
                return string.Empty;
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            Type element;
            if (IsList(t, out element))
                return Activator.CreateInstance(t);
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (IsPlainSerializable(t) && depth < MaxDepth)
            {
                object o = CreateInstance(t);
                Normalize(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Replaces missing serialized values of a game object (and of the plain objects it holds) with Unity's defaults.</summary>
        internal static void Normalize(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
                return;
            foreach (FieldInfo f in Of(target.GetType()))
            {
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || IsSimple(ft) && ft != typeof(string))
                    continue;
                object v = f.GetValue(target);
                if (v == null)
                {
                    f.SetValue(target, NewDefault(ft, depth));
                    continue;
                }
                if (ft.IsValueType)
                    continue;
                Type element = ft.IsArray ? ft.GetElementType() : null;
                if (element == null)
                    IsList(ft, out element);
                if (element != null)
                {
                    if (!IsPlainSerializable(element) || element.IsValueType)
                        continue;
                    IList items = (IList)v;
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (items[i] == null)
                            items[i] = NewDefault(element, depth + 1);
                        else
                            Normalize(items[i], depth + 1);
                    }
                    continue;
                }
                if (IsPlainSerializable(ft))
                    Normalize(v, depth + 1);
            }
        }
        #endregion
    }
}
