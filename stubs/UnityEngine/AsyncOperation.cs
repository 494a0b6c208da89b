// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A background operation (a scene load); done after the frame it was asked for in.</summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
