// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A force added to the object's rigidbody every physics step.</summary>
	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}
}
