// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>A text file loaded from Resources.</summary>
	public class TextAsset : Object
	{
		internal TextAsset(string text) => this.text = text;

		public string text { get; }
	}
}
