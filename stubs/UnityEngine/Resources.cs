// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Loads Resources/&lt;path&gt;.json next to the running assembly; no file: null. Loaded objects are cached per path.
	/// <para>TextAsset: the file's text. Load(path) without a type: a prefab's GameObject when the JSON object has a "$" key,
	/// else a TextAsset.</para>
	/// <para>GameObject or component type: a prefab asset (outside every scene: no messages, never found by FindObjectOfType)
	/// named after the file, made once per path. Its JSON object: "$type" full type name of the main component (default:
	/// the type asked for by the first Load); "$name" object name; "$layer" layer name or number; "$components"
	/// [{"$type": ..., fields...}, ...] more components on the object; "$children" [{same format}, ...] child objects.
	/// Every other key sets a serialized field of the component (for engine components such as BoxCollider or Rigidbody
	/// a public field or property, e.g. "size", "isTrigger", "mass"); unknown keys are ignored.</para>
	/// <para>Values: numbers, strings, booleans; enums by name or number; [Serializable] classes and engine structs
	/// (Vector3, Rect ...) as objects {"x": ...}; arrays and List&lt;T&gt; as arrays. Where the field is a UnityEngine.Object,
	/// a string is another asset's Resources path and an object is an inline asset of the field's type: a prefab in this
	/// format for GameObject and component fields, else its fields or properties, e.g. {"width": 64, "height": 64} for a
	/// Texture2D or {"length": 1.5} for an AudioClip. Serialized values left out get Unity's defaults ("" strings, empty
	/// arrays and lists, new [Serializable] objects). Other UnityEngine.Object types loaded by path: the file's object in
	/// that inline form.</para>
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), (Type, Action<object, object>)> m_members = new Dictionary<(Type, string), (Type, Action<object, object>)>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"), name = Path.GetFileName(path);
			Type type = systemTypeInstance;
			if (!File.Exists(file))
				return null;
			if (type == typeof(Object))
				type = Parse(file) is JsonElement r && r.ValueKind == JsonValueKind.Object && r.EnumerateObject().Any(p => p.Name.StartsWith("$")) ? typeof(GameObject) : typeof(TextAsset);
			if (m_cache.TryGetValue(type.FullName + "|" + path, out Object cached) && cached)
				return cached;
			if (type == typeof(TextAsset))
				return m_cache[type.FullName + "|" + path] = new TextAsset(File.ReadAllText(file)) { name = name, isAsset = true };
			bool isPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface;
			if (!(isPrefab && m_cache.TryGetValue("prefab|" + path, out Object prefab) && prefab))
			{
				JsonElement root = Parse(file);
				if (root.ValueKind != JsonValueKind.Object)
					return null;
				if (!isPrefab)
					return m_cache[type.FullName + "|" + path] = CreateAsset(root, Str(root, "$type") is string t ? FindType(t) : type, name);
				List<(object, JsonElement)> pending = new List<(object, JsonElement)>();
				prefab = m_cache["prefab|" + path] = Build(root, type.IsAbstract ? null : type, name, pending);
				Fill(pending);
			}
			return type == typeof(GameObject) ? prefab : ((GameObject)prefab).GetComponent(type);
		}

		/// <summary>Drops the asset from the cache, so the next Load reads the file again.</summary>
		public static void UnloadAsset(Object assetToUnload) => Forget(assetToUnload);

		internal static void Forget(Object asset)
		{
			foreach (string key in m_cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList())
				m_cache.Remove(key);
		}

		internal static void Clear()
		{
			foreach (Object o in m_cache.Values)
				if (o is GameObject go)
					Array.ForEach(go.GetComponentsInChildren<Transform>(true), t => EngineLoop.MarkDestroyed(t.gameObject));
				else
					o.destroyed = true;
			m_cache.Clear();
		}

		static JsonElement Parse(string file)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
					return doc.RootElement.Clone();
			}
			catch (JsonException e)
			{
				Debug.LogError("Resources: bad JSON in " + file + ": " + e.Message);
				return default(JsonElement);
			}
		}

		static string Str(JsonElement obj, string name) => obj.TryGetProperty(name, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;

		/// <summary>A type by full name (nested types with '+') from any loaded assembly.</summary>
		static Type FindType(string name)
		{
			Type type = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
			if (type == null)
				Debug.LogError("Resources: unknown type " + name);
			return type;
		}

		/// <summary>A prefab asset's object from the JSON object; the components and their JSON are added to pending.</summary>
		static GameObject Build(JsonElement obj, Type mainType, string name, List<(object, JsonElement)> pending)
		{
			GameObject go = new GameObject(Str(obj, "$name") ?? name, false);
			if (obj.TryGetProperty("$layer", out JsonElement layer))
				go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
			AddFilled(go, Str(obj, "$type") is string t ? FindType(t) : mainType, obj, pending);
			foreach (JsonElement c in Items(obj, "$components"))
				AddFilled(go, FindType(Str(c, "$type")), c, pending);
			foreach (JsonElement child in Items(obj, "$children"))
				Build(child, null, "GameObject", pending).transform.Reparent(go.transform, false);
			return go;
		}

		static IEnumerable<JsonElement> Items(JsonElement obj, string name) => obj.TryGetProperty(name, out JsonElement e) ? e.EnumerateArray() : new JsonElement[0];

		static void AddFilled(GameObject go, Type type, JsonElement obj, List<(object, JsonElement)> pending)
		{
			if (type != null && type != typeof(GameObject))
				pending.Add((go.AddComponentInternal(type), obj));
		}

		static void Fill(List<(object, JsonElement)> pending)
		{
			foreach ((object target, JsonElement obj) in pending)
				FillMembers(target, obj);
			foreach ((object target, JsonElement _) in pending)
				SerializedFields.Normalize(target, 0);
		}

		static Object CreateAsset(JsonElement obj, Type type, string name)
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Str(obj, "$name") ?? name;
			asset.isAsset = true;
			Fill(new List<(object, JsonElement)> { (asset, obj) });
			return asset;
		}

		static void FillMembers(object target, JsonElement obj)
		{
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				(Type type, Action<object, object> set) = FindMember(target.GetType(), p.Name);
				try
				{
					set?.Invoke(target, Convert(p.Value, type));
				}
				catch (Exception e)
				{
					Debug.LogError("Resources: bad value for " + target.GetType().Name + "." + p.Name + ": " + e.Message);
				}
			}
		}

		/// <summary>A serialized field of a game type, else an engine type's public field or property with a setter.</summary>
		static (Type, Action<object, object>) FindMember(Type type, string name)
		{
			if (m_members.TryGetValue((type, name), out var member))
				return member;
			FieldInfo f = Array.Find(SerializedFields.Of(type), x => x.Name == name), e = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
			PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (f == null && e != null && !e.IsInitOnly && SerializedFields.IsEngineType(e.DeclaringType))
				f = e;
			if (f != null)
				member = (f.FieldType, f.SetValue);
			else if (p != null && p.SetMethod != null && SerializedFields.IsEngineType(p.DeclaringType))
				member = (p.PropertyType, p.SetValue);
			return m_members[(type, name)] = member;
		}

		static object Convert(JsonElement e, Type type)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
				return e.GetBoolean();
			if (type == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type.IsEnum)
				return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : Enum.Parse(type, e.GetString(), true);
			if (type.IsPrimitive)
				return System.Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (e.ValueKind == JsonValueKind.Object)
					return Inline(e, type);
				Object o = Load(e.GetString(), type);
				if (o is null)
					Debug.LogWarning("Resources: no " + type.Name + " at \"" + e.GetString() + "\"");
				return o;
			}
			if (SerializedFields.ItemType(type) is Type item)
			{
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (JsonElement x in e.EnumerateArray())
					list.Add(Convert(x, item));
				if (!type.IsArray)
					return list;
				Array array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			object instance = SerializedFields.CreateInstance(type);
			FillMembers(instance, e);
			return instance;
		}

		/// <summary>An inline asset: a prefab for GameObject and component types, else an object the JSON fills.</summary>
		static Object Inline(JsonElement obj, Type fieldType)
		{
			Type type = Str(obj, "$type") is string t ? FindType(t) : fieldType;
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
				return CreateAsset(obj, type, fieldType.Name);
			List<(object, JsonElement)> pending = new List<(object, JsonElement)>();
			GameObject go = Build(obj, type, type.Name, pending);
			Fill(pending);
			return fieldType == typeof(GameObject) ? go : go.GetComponent(fieldType);
		}
	}
}
