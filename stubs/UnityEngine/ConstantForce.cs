// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
    /// <summary>
    /// A force (and torque) added to the object's rigidbody every physics step.
    /// </summary>
    public class ConstantForce : Behaviour
    {
        #region Fields
        Vector3 m_force;
        Vector3 m_torque;
        #endregion

        #region Properties
        public Vector3 force
        {
            get { return m_force; }
            set { m_force = value; }
        }

        public Vector3 torque
        {
            get { return m_torque; }
            set { m_torque = value; }
        }
        #endregion
    }
}
