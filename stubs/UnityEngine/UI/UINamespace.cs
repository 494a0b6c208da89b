// Part of the plain stand-in for the Unity engine.

namespace UnityEngine.UI
{
	/// <summary>Keeps the namespace UnityEngine.UI in existence; nothing of Unity's UI is used by the game.</summary>
	internal static class UINamespace
	{
	}
}
