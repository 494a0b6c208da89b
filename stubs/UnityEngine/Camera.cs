// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A view into the scene; the stand-in renders nothing.</summary>
	public class Camera : Behaviour
	{
	}
}
