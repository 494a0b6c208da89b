// Part of the plain stand-in for the Unity engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position and rotation of a GameObject (there is no scale) and its place in the hierarchy; enumerates its children.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();

		internal Transform()
		{
		}

		/// <summary>The parent; setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => m_parent;
			set
			{
				if (Reparent(value, true) && !(value is null))
					EngineLoop.AwakeTree(gameObject);
			}
		}

		/// <summary>Changes the parent without running any message; false when nothing changed.</summary>
		internal bool Reparent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent))
				return false;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			return true;
		}

		public Transform root => m_parent is null ? this : m_parent.root;

		/// <summary>Enumerates the direct children (a copy of the list, so they may be changed meanwhile).</summary>
		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get => m_parent is null ? localPosition : m_parent.position + m_parent.rotation * localPosition;
			set => localPosition = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
		}

		public Quaternion rotation
		{
			get => m_parent is null ? localRotation : m_parent.rotation * localRotation;
			set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TR(position, rotation);
		public Matrix4x4 worldToLocalMatrix => Matrix4x4.TR(Quaternion.Inverse(rotation) * (Vector3.zero - position), Quaternion.Inverse(rotation));
	}
}
