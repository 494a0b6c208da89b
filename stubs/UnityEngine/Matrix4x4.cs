// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>A 4x4 transformation matrix; field mRC is row R, column C. Points are column vectors.</summary>
	[Serializable]
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public static Matrix4x4 identity => TR(Vector3.zero, Quaternion.identity);

		/// <summary>Translation and rotation.</summary>
		internal static Matrix4x4 TR(Vector3 p, Quaternion q)
		{
			Vector3 r = q * new Vector3(1f, 0f, 0f), u = q * Vector3.up, f = q * Vector3.forward;
			return new Matrix4x4 { m00 = r.x, m01 = u.x, m02 = f.x, m03 = p.x, m10 = r.y, m11 = u.y, m12 = f.y, m13 = p.y, m20 = r.z, m21 = u.z, m22 = f.z, m23 = p.z, m33 = 1f };
		}

		/// <summary>Transforms a point by the affine part only.</summary>
		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
			m00 * p.x + m01 * p.y + m02 * p.z + m03,
			m10 * p.x + m11 * p.y + m12 * p.z + m13,
			m20 * p.x + m21 * p.y + m22 * p.z + m23);
	}
}
