// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads Resources JSON files into text assets, prefab assets and other assets (format: see Resources), caching them by path.
    /// </summary>
    internal static class AssetReader
    {
        #region Types
        /// <summary>Objects built from one file (or one inline prefab) whose fields are filled once all exist.</summary>
        sealed class Context
        {
            public GameObject root;
            public readonly List<(object, JsonElement)> pending = new List<(object, JsonElement)>();
            public readonly List<Action> fixups = new List<Action>();
        }

        sealed class Member
        {
            public Type type;
            public Action<object, object> set;
        }
        #endregion

        #region Fields
        static readonly object m_deferred = new object();
        static readonly JsonDocumentOptions m_options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, string), Member> m_members = new Dictionary<(Type, string), Member>();
        #endregion

        #region Loading
        internal static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            type = type ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            string file = FindFile(path);
            if (file == null)
                return null;
            if (type == typeof(TextAsset))
                return LoadText(path, file);
            if (type == typeof(Object))
            {
                JsonElement root;
                return TryParse(file, out root) && IsPrefabJson(root) ? LoadPrefab(path, file, null) : LoadText(path, file);
            }
            if (type == typeof(GameObject))
                return LoadPrefab(path, file, null);
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                GameObject prefab = LoadPrefab(path, file, type.IsAbstract ? null : type);
                return prefab is null ? null : prefab.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
                return LoadAsset(path, file, type);
            return null;
        }

        static TextAsset LoadText(string path, string file)
        {
            string key = "text|" + path;
            Object cached;
            if (m_cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
                return (TextAsset)cached;
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = LastSegment(path);
            asset.isAsset = true;
            m_cache[key] = asset;
            return asset;
        }

        static GameObject LoadPrefab(string path, string file, Type mainType)
        {
            string key = "prefab|" + path;
            Object cached;
            if (m_cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
                return (GameObject)cached;
            JsonElement root;
            if (!TryParse(file, out root))
                return null;
            if (root.ValueKind != JsonValueKind.Object)
            {
                Debug.LogError("Resources: " + path + " is not a JSON object, so not a prefab");
                return null;
            }
            Context ctx = new Context();
            GameObject go = BuildObject(root, mainType, LastSegment(path), ctx, null);
            ctx.root = go;
            m_cache[key] = go;
            FillPending(ctx);
            return go;
        }

        static Object LoadAsset(string path, string file, Type type)
        {
            string key = "asset|" + type.FullName + "|" + path;
            Object cached;
            if (m_cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
                return cached;
            JsonElement root;
            if (!TryParse(file, out root) || root.ValueKind != JsonValueKind.Object)
                return null;
            Object asset = CreateAsset(root, type, LastSegment(path), key);
            return asset;
        }

        static bool TryParse(string file, out JsonElement root)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), m_options))
                    root = doc.RootElement.Clone();
                return true;
            }
            catch (JsonException e)
            {
                Debug.LogError("Resources: bad JSON in " + file + ": " + e.Message);
                root = default(JsonElement);
                return false;
            }
        }

        static bool IsPrefabJson(JsonElement root)
        {
            if (root.ValueKind != JsonValueKind.Object)
                return false;
            foreach (JsonProperty p in root.EnumerateObject())
                if (p.Name.StartsWith("$"))
                    return true;
            return false;
        }

        static string FindFile(string path)
        {
            string root = EngineLoop.resourcesRoot;
            string exact = Path.Combine(root, path + ".json");
            if (File.Exists(exact))
                return exact;
            if (!Directory.Exists(root))
                return null;
            string dir = root;
            string[] parts = (path + ".json").Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string found = null;
                foreach (string entry in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        found = entry;
                        break;
                    }
                if (found == null)
                    return null;
                dir = found;
            }
            return dir;
        }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
        #endregion

        #region Building
        static GameObject BuildObject(JsonElement obj, Type mainType, string defaultName, Context ctx, Transform parent)
        {
            GameObject go = new GameObject(StringProperty(obj, "$name") ?? defaultName, false);
            if (!(parent is null))
                go.transform.Reparent(parent, false);
            JsonElement e;
            if (obj.TryGetProperty("$layer", out e))
            {
                int layer = e.ValueKind == JsonValueKind.Number ? e.GetInt32() : LayerMask.NameToLayer(e.GetString());
                if (layer < 0)
                    Debug.LogWarning("Resources: unknown layer " + e.GetRawText() + " on " + go.name);
                else
                    go.layer = layer;
            }
            if (obj.TryGetProperty("$active", out e) && e.ValueKind == JsonValueKind.False)
                go.SetActiveSilently(false);
            if (obj.TryGetProperty("$position", out e))
                go.transform.localPosition = (Vector3)Convert(e, typeof(Vector3), ctx, null);
            if (obj.TryGetProperty("$rotation", out e))
                go.transform.localRotation = e.ValueKind == JsonValueKind.Object && e.TryGetProperty("w", out _)
                    ? (Quaternion)Convert(e, typeof(Quaternion), ctx, null)
                    : Quaternion.Euler((Vector3)Convert(e, typeof(Vector3), ctx, null));
            if (obj.TryGetProperty("$scale", out e))
                go.transform.localScale = (Vector3)Convert(e, typeof(Vector3), ctx, null);

            string typeName = StringProperty(obj, "$type");
            Type main = typeName != null ? ResolveType(typeName) : mainType;
            AddFilledComponent(go, main, obj, ctx);
            if (obj.TryGetProperty("$components", out e) && e.ValueKind == JsonValueKind.Array)
                foreach (JsonElement c in e.EnumerateArray())
                {
                    string name = StringProperty(c, "$type");
                    if (name == null)
                        Debug.LogError("Resources: a $components entry of " + go.name + " has no $type");
                    else
                        AddFilledComponent(go, ResolveType(name), c, ctx);
                }
            if (obj.TryGetProperty("$children", out e) && e.ValueKind == JsonValueKind.Array)
                foreach (JsonElement child in e.EnumerateArray())
                    if (child.ValueKind == JsonValueKind.Object)
                        BuildObject(child, null, "GameObject", ctx, go.transform);
            return go;
        }

        static void AddFilledComponent(GameObject go, Type type, JsonElement obj, Context ctx)
        {
            if (type == null || type == typeof(GameObject))
                return;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                ctx.pending.Add((go.transform, obj));
                return;
            }
            Component c = go.AddComponentInternal(type);
            if (!(c is null))
                ctx.pending.Add((c, obj));
        }

        static Object CreateAsset(JsonElement obj, Type fieldType, string defaultName, string cacheKey)
        {
            string typeName = StringProperty(obj, "$type");
            Type type = typeName != null ? ResolveType(typeName) : fieldType;
            if (type == null || !fieldType.IsAssignableFrom(type))
                return null;
            if (type == typeof(Texture) || type == typeof(Object))
                type = typeof(Texture2D);
            if (type.IsAbstract)
            {
                Debug.LogError("Resources: cannot create an asset of abstract type " + type);
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.isAsset = true;
            asset.name = StringProperty(obj, "$name") ?? defaultName;
            if (cacheKey != null)
                m_cache[cacheKey] = asset;
            Context ctx = new Context();
            ctx.pending.Add((asset, obj));
            FillPending(ctx);
            if (asset is ScriptableObject)
                Messages.Invoke(asset, "Awake");
            return asset;
        }

        static Object InlineObject(JsonElement obj, Type fieldType)
        {
            string typeName = StringProperty(obj, "$type");
            Type type = typeName != null ? ResolveType(typeName) : fieldType;
            if (type == null)
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Context ctx = new Context();
                GameObject go = BuildObject(obj, type == typeof(GameObject) ? null : type, type.Name, ctx, null);
                ctx.root = go;
                FillPending(ctx);
                return fieldType == typeof(GameObject) ? go : go.GetComponent(fieldType);
            }
            return CreateAsset(obj, fieldType, fieldType.Name, null);
        }

        static void FillPending(Context ctx)
        {
            foreach ((object target, JsonElement obj) in ctx.pending)
                FillMembers(target, obj, ctx);
            foreach (Action fixup in ctx.fixups)
                fixup();
            foreach ((object target, JsonElement obj) in ctx.pending)
                SerializedFields.Normalize(target, 0);
        }
        #endregion

        #region Members
        static void FillMembers(object target, JsonElement obj, Context ctx)
        {
            if (obj.ValueKind != JsonValueKind.Object)
                return;
            Type type = target.GetType();
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name.StartsWith("$"))
                    continue;
                Member m = FindMember(type, p.Name);
                if (m == null)
                    continue;
                object captured = target;
                object value;
                try
                {
                    value = Convert(p.Value, m.type, ctx, v => m.set(captured, v));
                }
                catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException || e is ArgumentException)
                {
                    Debug.LogError("Resources: bad value for " + type.Name + "." + p.Name + ": " + e.Message);
                    continue;
                }
                if (!ReferenceEquals(value, m_deferred))
                    m.set(target, value);
            }
        }

        /// <summary>A serialized field of a game type, else an engine type's public field, settable property or m_ field.</summary>
        static Member FindMember(Type type, string name)
        {
            lock (m_members)
            {
                Member found;
                if (m_members.TryGetValue((type, name), out found))
                    return found;
                found = LookUpMember(type, name);
                m_members[(type, name)] = found;
                return found;
            }
        }

        static Member LookUpMember(Type type, string name)
        {
            foreach (FieldInfo f in SerializedFields.Of(type))
                if (f.Name == name)
                    return FieldMember(f);
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (field != null && SerializedFields.IsEngineType(field.DeclaringType) && !field.IsInitOnly)
                return FieldMember(field);
            PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && SerializedFields.IsEngineType(property.DeclaringType) && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
            {
                Member m = new Member();
                m.type = property.PropertyType;
                m.set = (target, value) => property.SetValue(target, value);
                return m;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (!SerializedFields.IsEngineType(t))
                    continue;
                FieldInfo state = t.GetField("m_" + name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (state != null && !state.IsInitOnly)
                    return FieldMember(state);
            }
            return null;
        }

        static Member FieldMember(FieldInfo f)
        {
            Member m = new Member();
            m.type = f.FieldType;
            m.set = (target, value) => f.SetValue(target, value);
            return m;
        }
        #endregion

        #region Values
        /// <summary>The JSON value as the type; m_deferred when it is a "$/path" reference resolved later through <paramref name="late"/>.</summary>
        static object Convert(JsonElement e, Type type, Context ctx, Action<object> late)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (e.ValueKind == JsonValueKind.Null)
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            if (underlying != null)
                type = underlying;
            if (type == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                    return e.GetBoolean();
                return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0.0 : bool.Parse(e.GetString());
            }
            if (type.IsEnum)
                return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : Enum.Parse(type, e.GetString(), true);
            if (type.IsPrimitive || type == typeof(decimal))
                return ConvertNumber(e, type);
            if (typeof(Object).IsAssignableFrom(type))
                return ConvertObject(e, type, ctx, late);
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                if (e.ValueKind != JsonValueKind.Array)
                    return null;
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    int index = i++;
                    object v = Convert(item, element, ctx, x => array.SetValue(x, index));
                    if (!ReferenceEquals(v, m_deferred))
                        array.SetValue(v, index);
                }
                return array;
            }
            Type itemType;
            if (SerializedFields.IsList(type, out itemType))
            {
                if (e.ValueKind != JsonValueKind.Array)
                    return null;
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    int index = list.Count;
                    list.Add(itemType.IsValueType ? Activator.CreateInstance(itemType) : null);
                    object v = Convert(item, itemType, ctx, x => list[index] = x);
                    if (!ReferenceEquals(v, m_deferred))
                        list[index] = v;
                }
                return list;
            }
            if (e.ValueKind == JsonValueKind.Array && type.IsValueType && SerializedFields.IsEngineType(type))
                return ConvertPositional(e, type);
            if (e.ValueKind == JsonValueKind.Object && (SerializedFields.IsPlainSerializable(type) || (type.IsValueType && SerializedFields.IsEngineType(type))))
            {
                object instance = SerializedFields.CreateInstance(type);
                FillMembers(instance, e, ctx);
                return instance;
            }
            return null;
        }

        static object ConvertNumber(JsonElement e, Type type)
        {
            if (type == typeof(char))
                return e.ValueKind == JsonValueKind.String ? e.GetString()[0] : (char)e.GetInt32();
            double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return System.Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            long l;
            if (e.ValueKind != JsonValueKind.Number || !e.TryGetInt64(out l))
                l = (long)Math.Round(d);
            return System.Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
        }

        static object ConvertPositional(JsonElement e, Type type)
        {
            float[] values = new float[e.GetArrayLength()];
            int i = 0;
            foreach (JsonElement item in e.EnumerateArray())
                values[i++] = (float)item.GetDouble();
            float At(int n) { return n < values.Length ? values[n] : 0f; }
            if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
            if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
            if (type == typeof(Quaternion)) return new Quaternion(At(0), At(1), At(2), values.Length > 3 ? At(3) : 1f);
            if (type == typeof(Color)) return new Color(At(0), At(1), At(2), values.Length > 3 ? At(3) : 1f);
            if (type == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
            return Activator.CreateInstance(type);
        }

        static object ConvertObject(JsonElement e, Type type, Context ctx, Action<object> late)
        {
            if (e.ValueKind == JsonValueKind.Object)
                return InlineObject(e, type);
            if (e.ValueKind != JsonValueKind.String)
                return null;
            string s = e.GetString();
            if (s == "$" || s.StartsWith("$/"))
            {
                if (late == null)
                    return null;
                ctx.fixups.Add(() => late(ResolveLocal(ctx.root, s, type)));
                return m_deferred;
            }
            Object o = Load(s, type);
            if (o is null)
                Debug.LogWarning("Resources: no " + type.Name + " at \"" + s + "\"");
            return o;
        }

        /// <summary>An object inside the same prefab: "$" is its root, "$/a/b" the child path from the root.</summary>
        static Object ResolveLocal(GameObject root, string path, Type type)
        {
            if (root is null)
                return null;
            Transform t = path.Length <= 2 ? root.transform : root.transform.Find(path.Substring(2));
            if (t is null)
            {
                Debug.LogWarning("Resources: no object at \"" + path + "\" in prefab " + root.name);
                return null;
            }
            if (type == typeof(GameObject))
                return t.gameObject;
            if (type == typeof(Transform))
                return t;
            return t.gameObject.GetComponent(type);
        }

        static string StringProperty(JsonElement obj, string name)
        {
            JsonElement e;
            if (obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(name, out e) && e.ValueKind == JsonValueKind.String)
                return e.GetString();
            return null;
        }

        /// <summary>A type by full name (nested types with '+' or '.') from any loaded assembly.</summary>
        internal static Type ResolveType(string name)
        {
            lock (m_types)
            {
                Type found;
                if (m_types.TryGetValue(name, out found))
                    return found;
                found = Type.GetType(name);
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in assemblies)
                {
                    if (found != null)
                        break;
                    found = a.GetType(name);
                }
                foreach (Assembly a in assemblies)
                {
                    if (found != null)
                        break;
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types;
                    }
                    foreach (Type t in types)
                        if (t != null && t.FullName != null && t.FullName.Replace('+', '.') == name)
                        {
                            found = t;
                            break;
                        }
                }
                if (found == null)
                    Debug.LogError("Resources: unknown type " + name);
                else
                    m_types[name] = found;
                return found;
            }
        }
        #endregion

        #region Cache
        internal static void Forget(Object asset)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> p in m_cache)
                if (ReferenceEquals(p.Value, asset))
                    keys.Add(p.Key);
            foreach (string k in keys)
                m_cache.Remove(k);
        }

        internal static void Clear()
        {
            foreach (Object o in m_cache.Values)
            {
                GameObject go = o as GameObject;
                if (!(go is null))
                    MarkTreeDestroyed(go);
                else
                    o.MarkDestroyed();
            }
            m_cache.Clear();
        }

        static void MarkTreeDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
                c.MarkDestroyed();
            go.MarkDestroyed();
            for (int i = 0; i < go.transform.childCount; i++)
                MarkTreeDestroyed(go.transform.GetChild(i).gameObject);
        }
        #endregion
    }
}
