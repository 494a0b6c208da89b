// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A view into the scene; the stand-in renders nothing.
    /// </summary>
    public class Camera : Behaviour
    {
        #region Fields
        float m_fieldOfView = 60f;
        #endregion

        #region Properties
        public float fieldOfView
        {
            get { return m_fieldOfView; }
            set { m_fieldOfView = value; }
        }

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false))
                    if (((Camera)o).enabled)
                        return (Camera)o;
                return null;
            }
        }
        #endregion
    }
}
