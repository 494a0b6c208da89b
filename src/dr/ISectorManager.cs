/*
 * Declares calls to add or remove a GameObject as a light-probe object.
 */
namespace dr
{
    public interface ISectorManager
    {
        void AddLightProbeObject(UnityEngine.GameObject gameObject, bool autoDestroy);
        void RemoveLightProbeObject(UnityEngine.GameObject gameObject);
    }
}
