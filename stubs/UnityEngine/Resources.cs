// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Loads &lt;root&gt;/&lt;path&gt;.json, root being EngineLoop.resourcesRoot ("Resources" next to the running assembly);
    /// the path is matched case-insensitively when no exact file exists. No file: null. Loaded objects are cached per path.
    /// <para>TextAsset: the file's text. Load(path) without a type: a prefab's GameObject when the JSON object has a "$" key,
    /// else a TextAsset.</para>
    /// <para>GameObject or component type: a prefab asset (outside every scene: no messages, never found by
    /// FindObjectOfType) named after the file, made once per path. Its JSON object:
    /// "$type" full type name of the main component (default: the type asked for by the first Load);
    /// "$components" [ {"$type": ..., fields...}, ... ] more components on the same object;
    /// "$children" [ { same format }, ... ] child objects (default name "GameObject");
    /// "$name" object name; "$layer" layer name or number; "$active" false for an inactive object;
    /// "$position", "$scale" local vectors; "$rotation" local Euler angles {x,y,z} or quaternion {x,y,z,w}.
    /// Every other key sets a serialized field of the component (public or [SerializeField]; for engine components
    /// such as BoxCollider, Rigidbody or AudioSource their public settable properties, e.g. "size", "isTrigger", "mass").
    /// Unknown keys are ignored. A component type the prefab lacks gives null.</para>
    /// <para>Values: numbers, strings, booleans; enums by name or number; Vector2/Vector3/Quaternion/Color/Rect as
    /// objects {"x":..} / {"r":..} / {"x","y","width","height"} or arrays [..]; [Serializable] classes as objects;
    /// arrays and List&lt;T&gt; as arrays. Where the field is a UnityEngine.Object: a string is another asset's
    /// Resources path (loaded with the field's type; GameObject fields get the prefab's GameObject), "$" or "$/Child/Sub"
    /// is an object inside the same prefab (by child names), an object is an inline asset of the field's type (a prefab
    /// in this format for GameObject/component fields; for Texture2D, AudioClip, Mesh, TextAsset, ScriptableObject ...
    /// its fields or properties, e.g. {"width":64,"height":64} or {"length":1.5}). Serialized values left out get
    /// Unity's defaults ("" strings, empty arrays and lists, new [Serializable] objects).</para>
    /// <para>Other UnityEngine.Object types (Texture2D, AudioClip, ScriptableObject ...) loaded by path: the file's
    /// object in the same inline form.</para>
    /// </summary>
    public static class Resources
    {
        #region Loading
        public static Object Load(string path)
        {
            return AssetReader.Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetReader.Load(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return AssetReader.Load(path, typeof(T)) as T;
        }

        /// <summary>Drops the asset from the cache, so the next Load reads the file again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (!(assetToUnload is null))
                AssetReader.Forget(assetToUnload);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
        #endregion
    }
}
