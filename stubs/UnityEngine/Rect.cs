// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>A 2D rectangle given by x, y, width and height (y grows downwards in GUI space).</summary>
	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center
		{
			get => new Vector2(x + width / 2f, y + height / 2f);
			set
			{
				x = value.x - width / 2f;
				y = value.y - height / 2f;
			}
		}

		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;

		/// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
		public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;
	}
}
