// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>An animation placeholder; nothing is animated.</summary>
	public sealed class AnimationClip : Object
	{
	}
}
