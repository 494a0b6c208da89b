// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A light source; the stand-in lights nothing.</summary>
	public class Light : Behaviour
	{
	}
}
