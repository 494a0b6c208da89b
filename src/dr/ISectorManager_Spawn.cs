/*
 * Declares spawning a prefab at a given position and rotation, returning a GameObject.
 */
namespace dr
{
    public interface ISectorManager_Spawn
    {
        UnityEngine.GameObject Spawn(UnityEngine.GameObject prefab, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot);
        
    }
}
