// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A component that can be disabled; disabled MonoBehaviours get no Start, Update or LateUpdate.</summary>
	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}
}
