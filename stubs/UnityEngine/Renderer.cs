// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>Something drawn in 3D; the stand-in draws nothing.</summary>
	public class Renderer : Component
	{
		/// <summary>The transform whose position light probes are sampled at.</summary>
		public Transform probeAnchor { get; set; }
	}
}
