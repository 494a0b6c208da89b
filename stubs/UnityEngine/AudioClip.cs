// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A sound placeholder with a length; it holds no samples.</summary>
	public sealed class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length { get; internal set; }
	}
}
