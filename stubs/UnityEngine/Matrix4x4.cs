// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 4x4 transformation matrix; field mRC is row R, column C. Points are column vectors.
    /// </summary>
    [Serializable]
    public struct Matrix4x4
    {
        #region Fields
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;
        #endregion

        #region Constants
        public static Matrix4x4 zero
        {
            get { return new Matrix4x4(); }
        }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = m.m11 = m.m22 = m.m33 = 1f;
                return m;
            }
        }
        #endregion

        #region Access
        public float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        /// <summary>Element by column-major index, as in Unity.</summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }
        #endregion

        #region Factories
        /// <summary>Translation, rotation and scale (scale applied first).</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right;
            Vector3 u = q * Vector3.up;
            Vector3 f = q * Vector3.forward;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = r.x * s.x; m.m01 = u.x * s.y; m.m02 = f.x * s.z; m.m03 = pos.x;
            m.m10 = r.y * s.x; m.m11 = u.y * s.y; m.m12 = f.y * s.z; m.m13 = pos.y;
            m.m20 = r.z * s.x; m.m21 = u.z * s.y; m.m22 = f.z * s.z; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }
        #endregion

        #region Transforming
        /// <summary>Transforms a point by the affine part only (fast).</summary>
        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        /// <summary>Transforms a point including the projective divide.</summary>
        public Vector3 MultiplyPoint(Vector3 p)
        {
            Vector3 v = MultiplyPoint3x4(p);
            float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            return w == 0f || w == 1f ? v : v / w;
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return m;
        }

        public Matrix4x4 transpose
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++)
                        m[r, c] = this[c, r];
                return m;
            }
        }

        /// <summary>The inverse matrix, or zero when it is singular.</summary>
        public Matrix4x4 inverse
        {
            get
            {
                double[] a = new double[16];
                double[] inv = new double[16];
                for (int i = 0; i < 16; i++)
                    a[i] = this[i % 4, i / 4];
                for (int col = 0; col < 4; col++)
                    inv[col * 4 + col] = 1.0;
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int r = col + 1; r < 4; r++)
                        if (Math.Abs(a[col * 4 + r]) > Math.Abs(a[col * 4 + pivot]))
                            pivot = r;
                    if (Math.Abs(a[col * 4 + pivot]) < 1e-12)
                        return zero;
                    if (pivot != col)
                        for (int c = 0; c < 4; c++)
                        {
                            double t = a[c * 4 + col]; a[c * 4 + col] = a[c * 4 + pivot]; a[c * 4 + pivot] = t;
                            t = inv[c * 4 + col]; inv[c * 4 + col] = inv[c * 4 + pivot]; inv[c * 4 + pivot] = t;
                        }
                    double d = a[col * 4 + col];
                    for (int c = 0; c < 4; c++)
                    {
                        a[c * 4 + col] /= d;
                        inv[c * 4 + col] /= d;
                    }
                    for (int r = 0; r < 4; r++)
                    {
                        if (r == col)
                            continue;
                        double f = a[col * 4 + r];
                        if (f == 0.0)
                            continue;
                        for (int c = 0; c < 4; c++)
                        {
                            a[c * 4 + r] -= f * a[c * 4 + col];
                            inv[c * 4 + r] -= f * inv[c * 4 + col];
                        }
                    }
                }
                Matrix4x4 m = new Matrix4x4();
                for (int i = 0; i < 16; i++)
                    m[i % 4, i / 4] = (float)inv[i];
                return m;
            }
        }
        #endregion
    }
}
