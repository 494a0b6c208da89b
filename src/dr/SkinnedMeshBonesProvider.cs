/*
 * Caches, for each mesh, the ordered bone names of one skinned prefab. AddSkinPrefab instantiates
 * the prefab once, checks that its first SkinnedMeshRenderer uses the given mesh, records the bone
 * names and destroys the instance. GetMeshBones returns a copy of the names, or null for a mesh
 * that was never registered.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace dr
{
    public class SkinnedMeshBonesProvider
    {
        static Dictionary<Mesh, List<string>> m_prefabToBones = new Dictionary<Mesh, List<string>>();

 		public static void AddSkinPrefab(GameObject prefab, Mesh mesh)
        {
            if (!prefab || !mesh) return;
            // The first successful registration of a mesh is kept and later prefabs are ignored.
            if (m_prefabToBones.ContainsKey(mesh)) return;

            var go = GameObject.Instantiate(prefab) as GameObject;
            if (!go) return;
            var smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            // On any of these errors nothing is cached, so a later call with a correct prefab can
            // still register the mesh.
            if (!smr) Log.Error("skinned prefab " + go.name + " has no SkinnedMeshRenderer");
            else if (!smr.sharedMesh) Log.Error("skinned prefab " + go.name + " has no mesh");
            else if (smr.sharedMesh != mesh) Log.Error("skinned prefab " + go.name + " mesh mismatch");
            else
            {
                // Names keep the order of smr.bones, the order that the mesh's bone weights index
                // into.
                var bonesNames = new List<string>(smr.bones.Length);
                foreach (var trans in smr.bones) {
                    bonesNames.Add(trans.name); 
                }
                m_prefabToBones[mesh] = bonesNames;
            }

            // Unity's Destroy takes effect at the end of the frame, so the instance exists until
            // then.
            GameObject.Destroy(go);
    	}
        public static string[] GetMeshBones(Mesh mesh)
        {
            if (!mesh) return null;
            List<string> names;
            if (!m_prefabToBones.TryGetValue(mesh, out names)) return null;
            // Returns a new array, so callers cannot change the cached list.
            return names.ToArray();
        }
    }
}
