// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Instantiate: copies a GameObject hierarchy with its components and serialized fields (references into the
	/// copied hierarchy point at the copies), then runs Awake on the copies.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null or destroyed.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
				return original.CloneShallow();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject copy = CopyTree(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach ((Component from, Component to) in pairs)
				foreach ((FieldInfo f, bool engine) in SerializedFields.Copyable(from.GetType()))
					f.SetValue(to, engine ? CopyEngineValue(f.GetValue(from), map) : CopyValue(f.GetValue(from), f.FieldType, map, 0));
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			// Awake runs on the copies when the clone is active in the hierarchy, but no OnEnable
			// is sent here, unlike Unity, whose Instantiate also calls OnEnable on the enabled
			// behaviours of an active clone.
			EngineLoop.AwakeTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (c && !(c is Transform))
				{
					Component d = copy.AddComponentInternal(c.GetType());
					map[c] = d;
					pairs.Add((c, d));
				}
			foreach (Transform child in source.transform)
				CopyTree(child.gameObject, map, pairs).transform.Reparent(copy.transform, false);
			return copy;
		}

		static object Remap(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out Object copy) ? copy : v;

		static object CopyEngineValue(object v, Dictionary<Object, Object> map)
		{
			if (!(v is Array array) || array.Rank != 1)
				return Remap(v, map);
			Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++)
				copy.SetValue(CopyEngineValue(array.GetValue(i), map), i);
			return copy;
		}

		/// <summary>A deep copy of a serialized value as Unity makes it (missing values become Unity's defaults).</summary>
		static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return Remap(v, map);
			if (v == null)
				return SerializedFields.NewDefault(type, depth);
			if (SerializedFields.IsSimple(type))
				return v;
			Type item = SerializedFields.ItemType(type);
			if (item != null)
			{
				IList source = (IList)v;
				IList copy = type.IsArray ? Array.CreateInstance(item, source.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < source.Count; i++)
					if (type.IsArray)
						copy[i] = CopyValue(source[i], item, map, depth + 1);
					else
						copy.Add(CopyValue(source[i], item, map, depth + 1));
				return copy;
			}
			if (!SerializedFields.IsPlain(type))
				return v;
			if (depth >= SerializedFields.MaxDepth)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			object result = SerializedFields.CreateInstance(type);
			foreach (FieldInfo f in SerializedFields.Of(type))
				f.SetValue(result, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
			return result;
		}
	}
}
