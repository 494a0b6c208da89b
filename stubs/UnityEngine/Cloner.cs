// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate: copies a GameObject hierarchy with its components and serialized fields (references into the copied
    /// hierarchy point at the copies), then runs Awake on the copies.
    /// </summary>
    internal static class Cloner
    {
        #region Cloning
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate has been destroyed.");
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot is null && original is Component)
                sourceRoot = ((Component)original).gameObject;
            if (sourceRoot is null)
                return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(sourceRoot, map, pairs);
            copy.name = sourceRoot.name + "(Clone)";
            foreach ((Component source, Component target) in pairs)
                CopyFields(source, target, map);
            if (!(parent is null))
                copy.transform.Reparent(parent, false);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            EngineLoop.AwakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || !Object.IsAlive(c))
                    continue;
                Component d = copy.AddComponentInternal(c.GetType());
                if (d is null)
                    continue;
                map[c] = d;
                pairs.Add((c, d));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CopyTree(source.transform.GetChild(i).gameObject, map, pairs);
                child.transform.Reparent(copy.transform, false);
            }
            return copy;
        }

        static Object CloneAsset(Object original)
        {
            ScriptableObject so = original as ScriptableObject;
            if (so is null)
            {
                Object shallow = original.CloneShallow();
                shallow.name = original.name + "(Clone)";
                return shallow;
            }
            ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
            CopyFields(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            copy.name = so.name + "(Clone)";
            Messages.Invoke(copy, "Awake");
            return copy;
        }
        #endregion

        #region Values
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach ((FieldInfo f, bool engine) in SerializedFields.Copyable(source.GetType()))
            {
                object v = f.GetValue(source);
                f.SetValue(target, engine ? CopyEngineValue(v, map) : CopyValue(v, f.FieldType, map, 0));
            }
        }

        static object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object copy;
            return !(o is null) && map.TryGetValue(o, out copy) ? copy : o;
        }

        static object CopyEngineValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!(o is null))
                return Remap(o, map);
            Array array = v as Array;
            if (array != null && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyEngineValue(array.GetValue(i), map), i);
                return copy;
            }
            return v;
        }

        /// <summary>A deep copy of a serialized value as Unity makes it (missing values become Unity's defaults).</summary>
        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return Remap(v as Object, map);
            if (v == null)
                return SerializedFields.NewDefault(type, depth);
            if (SerializedFields.IsSimple(type))
                return v;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array source = (Array)v;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), element, map, depth + 1), i);
                return copy;
            }
            Type itemType;
            if (SerializedFields.IsList(type, out itemType))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                    copy.Add(CopyValue(item, itemType, map, depth + 1));
                return copy;
            }
            if (!SerializedFields.IsPlainSerializable(type))
                return v;
            if (depth >= SerializedFields.MaxDepth)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            object result = SerializedFields.CreateInstance(type);
            foreach (FieldInfo f in SerializedFields.Of(type))
                f.SetValue(result, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return result;
        }
        #endregion
    }
}
