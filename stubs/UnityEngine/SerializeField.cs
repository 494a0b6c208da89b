// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>Makes a non-public field serialized: copied by Instantiate and filled from Resources JSON.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
