// Part of the plain stand-in for the Unity engine.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Base of every engine object. A destroyed object compares equal to null and is false in a bool context.</summary>
	public class Object
	{
		static int m_nextId;
		int m_id = ++m_nextId;
		string m_name = "";
		internal bool destroyed, destroying, isAsset;

		/// <summary>The object's name; a component shares the name of its GameObject.</summary>
		public virtual string name { get => m_name; set => m_name = value ?? ""; }

		public int GetInstanceID() => m_id;
		public override int GetHashCode() => m_id;
		public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;
		public static bool operator ==(Object x, Object y) => x is null || y is null ? !x == !y : ReferenceEquals(x, y);
		public static bool operator !=(Object x, Object y) => !(x == y);

		/// <summary>Destroys the object at the end of the frame once t seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (CanDestroy(obj))
				EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (CanDestroy(obj))
				EngineLoop.DestroyNow(obj);
		}

		static bool CanDestroy(Object obj)
		{
			if (obj && obj.isAsset)
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			return obj && !obj.isAsset;
		}

		/// <summary>Keeps the object's root GameObject when a new scene is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		/// <summary>The first active scene object of the type (never a prefab asset).</summary>
		public static Object FindObjectOfType(Type type) => EngineLoop.FindSceneObject(type);
		public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;
		public static Object[] FindObjectsOfType(Type type) => EngineLoop.sceneObjects.Select(go => type == typeof(GameObject) ? (Object)go : go.GetComponent(type)).Where(o => o).ToArray();

		/// <summary>Clones a GameObject (or a component's GameObject) with children and serialized fields, then runs Awake.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = ++m_nextId;
			copy.destroyed = copy.destroying = copy.isAsset = false;
			copy.name = name + "(Clone)";
			return copy;
		}
	}
}
