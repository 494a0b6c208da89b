// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A mesh deformed by bones.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
        #region Fields
        Transform[] m_bones = new Transform[0];
        Mesh m_sharedMesh;
        #endregion

        #region Properties
        public Transform[] bones
        {
            get { return m_bones; }
            set { m_bones = value ?? new Transform[0]; }
        }

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set { m_sharedMesh = value; }
        }
        #endregion
    }
}
