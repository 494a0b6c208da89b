// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An entity in a scene (or, loaded from Resources, a prefab asset outside every scene) holding components.</summary>
	public sealed class GameObject : Object
	{
		readonly Transform m_transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene, dontDestroyOnLoad;

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				EngineLoop.AwakeComponent(AddComponentInternal(t));
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			isAsset = !inScene;
			Attach(m_transform);
			if (inScene)
				EngineLoop.RegisterSceneObject(this);
		}

		public Transform transform => m_transform;
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activation runs Awake on components not yet awoken; deactivation stops coroutines.</summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				EngineLoop.AwakeTree(this);
			else
				foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
					EngineLoop.StopCoroutines(b);
		}

		/// <summary>Adds a component; its Awake runs at once when the object is active in a scene.</summary>
		public T AddComponent<T>() where T : Component
		{
			T c = (T)AddComponentInternal(typeof(T));
			if (inScene && activeInHierarchy)
				EngineLoop.AwakeComponent(c);
			return c;
		}

		internal Component AddComponentInternal(Type type) => Attach((Component)Activator.CreateInstance(type, true));

		Component Attach(Component c)
		{
			c.gameObject = this;
			c.isAsset = isAsset;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		/// <summary>The first live component of the type (or implementing the interface) on this object.</summary>
		public Component GetComponent(Type type) => components.Find(c => c && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.FindAll(c => c && c is T).ConvertAll(c => (T)(object)c).ToArray();

		/// <summary>Depth-first search of this object and its children (active ones unless includeInactive).</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform)
				child.gameObject.Collect(list, includeInactive);
		}
	}
}
