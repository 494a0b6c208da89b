// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A mesh deformed by bones.</summary>
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Mesh sharedMesh { get; set; }
	}
}
