// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>The argument of a function called by name from an animation clip.</summary>
	public sealed class AnimationEvent
	{
	}
}
