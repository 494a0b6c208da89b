// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A trail left behind a moving object; the stand-in draws nothing.</summary>
	public class TrailRenderer : Renderer
	{
	}
}
