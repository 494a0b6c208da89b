// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A background operation (a scene load); done after the frame it was asked for in.
    /// </summary>
    public class AsyncOperation
    {
        #region Fields
        bool m_isDone;
        #endregion

        #region Properties
        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        /// <summary>Kept for the API; activation is never held back.</summary>
        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        public event Action<AsyncOperation> completed;
        #endregion

        #region Driver
        internal void Complete()
        {
            m_isDone = true;
            Action<AsyncOperation> handler = completed;
            if (handler != null)
                handler(this);
        }
        #endregion
    }
}
