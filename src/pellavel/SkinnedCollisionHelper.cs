/*
 * Raycasts against a skinned mesh in its current deformed pose without baking the mesh. Init must
 * run first: it splits each vertex into one entry per bone that influences it, holding the vertex
 * in that bone's bind space along with the weight. Each Raycast call then re-skins every vertex on
 * the CPU from the bones' current world matrices into a shared buffer. It tests triangles in index
 * order and returns the first hit it finds, which is not necessarily the nearest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace pellavel
{
    public class SkinnedCollisionHelper
    {
		#region Variables
        /// <summary>
        /// World-space skinned positions, rebuilt on every Raycast. Sized to the mesh's vertex
        /// count.
        /// </summary>
        Vector3[] newVert;
        /// <summary>
        /// One entry per bone, in the same order as skinnedMeshRenderer.bones, so boneIndex values
        /// from BoneWeight index it directly.
        /// </summary>
        CWeightList[] nodeWeights;

        /// <summary>
        /// A flat index list with three consecutive entries per triangle.
        /// </summary>
        int[] triangles;
		#endregion
		
		#region Classes
        class CWeightList
        {
            public Transform transform;
            public List<CVertexWeight> weights = new List<CVertexWeight>();
        }

        /// <summary>
        /// One vertex's share under one bone: its position in that bone's bind space and the weight
        /// used when the shares are summed.
        /// </summary>
        class CVertexWeight
        {
            public Vector3 localPosition;
            public int index;
            public float weight;

            public CVertexWeight(int i, Vector3 p, float w)
            {
                index = i;
                localPosition = p;
                weight = w;
            }
        }
		#endregion
		
		#region Methods
		
		public void Init(SkinnedMeshRenderer skinnedMeshRenderer)
		{
            Mesh mesh = skinnedMeshRenderer.sharedMesh;

            triangles = mesh.triangles;

            newVert = new Vector3[mesh.vertexCount];	//for recalculation

            Vector3[] vertices = mesh.vertices;
            Matrix4x4[] bindposes = mesh.bindposes;
            BoneWeight[] boneWeights = mesh.boneWeights;

            nodeWeights = new CWeightList[skinnedMeshRenderer.bones.Length];

            for (int i = 0; i < skinnedMeshRenderer.bones.Length; ++i)
            {
                nodeWeights[i] = new CWeightList();
                nodeWeights[i].transform = skinnedMeshRenderer.bones[i];
            }

            // Adds up to four entries per vertex and skips zero weights, so unused influences cost
            // nothing during Raycast. For example, weights 0.7 and 0.3 on bones 2 and 5 add one
            // entry to each of those bones' lists.
            for (int i = 0; i < vertices.Length; ++i)
            {
                BoneWeight bw = boneWeights[i];

                if (bw.weight0 != 0f)
                {
                    // The bindpose maps the model-space vertex into the bone's local space.
                    // Multiplying later by that bone's current localToWorldMatrix then gives the
                    // posed world position.
                    Vector3 newPos0 = bindposes[bw.boneIndex0].MultiplyPoint3x4(vertices[i]);
                    nodeWeights[bw.boneIndex0].weights.Add(new CVertexWeight(i, newPos0, bw.weight0));
                }
                if (bw.weight1 != 0f)
                {
                    Vector3 newPos1 = bindposes[bw.boneIndex1].MultiplyPoint3x4(vertices[i]);
                    nodeWeights[bw.boneIndex1].weights.Add(new CVertexWeight(i, newPos1, bw.weight1));
                }
                if (bw.weight2 != 0f)
                {
                    Vector3 newPos2 = bindposes[bw.boneIndex2].MultiplyPoint3x4(vertices[i]);
                    nodeWeights[bw.boneIndex2].weights.Add(new CVertexWeight(i, newPos2, bw.weight2));
                }
                if (bw.weight3 != 0f)
                {
                    Vector3 newPos3 = bindposes[bw.boneIndex3].MultiplyPoint3x4(vertices[i]);
                    nodeWeights[bw.boneIndex3].weights.Add(new CVertexWeight(i, newPos3, bw.weight3));
                }
			}
		}
			
		public bool Raycast(Ray ray, out int intersectedTriangle, out Vector3 point)
		{
			point = Vector3.zero;
			Vector3 zeroVert = Vector3.zero;
			
            // Clears the buffer, because the loop below accumulates with +=. Without this, the
            // previous call's sums would corrupt the positions.
            for (int i = 0, l = newVert.Length; i < l; ++i)
            {
                newVert[i] = zeroVert;
            }

            foreach (CWeightList wl in nodeWeights)
            {
                foreach (CVertexWeight cw in wl.weights)
                {
                    // Linear blend skinning: each vertex becomes the weighted sum of its
                    // bind-space point carried through each influencing bone. With weights 0.7 and
                    // 0.3 the result is 0.7·A + 0.3·B.
                    newVert[cw.index] += wl.transform.localToWorldMatrix.MultiplyPoint3x4(cw.localPosition) * cw.weight;
                }
            }

            // intersectedTriangle is the offset of the triangle's first index in triangles, a
            // multiple of 3, not a triangle count. For example, the second triangle reports 3.
            for (int i = 0, l = triangles.Length; i < l; i += 3)
            {
                if (TestIntersection(triangles, i, newVert, ray, out point))
                {
					intersectedTriangle = i;
                    return true;
                }
            }
			
			intersectedTriangle = -1;
            return false;
        }

        /// <summary>
        /// Möller–Trumbore ray-triangle test, in the variant that checks bounds before any
        /// division.
        /// </summary>
        bool TestIntersection(int[] triangles, int triangleIndex, Vector3[] vertices, Ray ray, out Vector3 point)
        {
			const float epsilon = 0.000001f;
			point = Vector3.zero;
			
			int index0 = triangles[triangleIndex];
			int index1 = triangles[triangleIndex + 1];
			int index2 = triangles[triangleIndex + 2];
			
			Vector3 vertex0 = vertices[index0];
			Vector3 vertex1 = vertices[index1];
			Vector3 vertex2 = vertices[index2];
			
            Vector3 edge1 = vertex1 - vertex0;
            Vector3 edge2 = vertex2 - vertex0;
			
            Vector3 p = Vector3.Cross(ray.direction, edge2);
            float det = Vector3.Dot(edge1, p);

			// Rejects triangles facing away by winding, and near-parallel ones.
			if(det < epsilon) {
				return false;
			}
			
            Vector3 T = ray.origin - vertex0;

			// u and v stay scaled by det, so their bounds compare against det instead of 0..1,
			// and the only division is for t.
			float u = Vector3.Dot(T, p);
			if(u < 0f || u > det) {
				return false;
			}
			
            Vector3 Q = Vector3.Cross(T, edge1);
            float v = Vector3.Dot(ray.direction, Q);
			
			if(v < 0f || (u + v) > det) {
				return false;
			}
			
            // t is measured in units of ray.direction. Unity's Ray normalizes its direction, so t
            // is a world distance from the origin.
            float t = Vector3.Dot(edge2, Q);
            t /= det;
			// A triangle behind the ray's origin is not hit.
			if(t < 0f) {
				return false;
			}

			point = ray.origin + ray.direction * t;
            return true;
        }
		#endregion
    }
}
