// Part of the plain stand-in for the Unity engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A running routine of a MonoBehaviour. Yielding null waits a frame; a yielded WWW, AsyncOperation or
    /// Coroutine waits until it is done; a yielded IEnumerator runs nested to completion.
    /// </summary>
    public sealed class Coroutine
    {
        #region Fields
        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_waitFor;
        bool m_done;
        #endregion

        #region Construction
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
        #endregion

        #region Stepping
        internal MonoBehaviour owner
        {
            get { return m_owner; }
        }

        internal bool done
        {
            get { return m_done; }
        }

        internal void Stop()
        {
            m_done = true;
            m_stack.Clear();
            m_waitFor = null;
        }

        /// <summary>Runs to the next yield unless still waiting on a WWW, AsyncOperation or Coroutine; false once finished.</summary>
        internal bool Step()
        {
            if (m_done)
                return false;
            if (m_waitFor != null && !IsWaitOver(m_waitFor))
                return true;
            m_waitFor = null;
            while (true)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext())
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        m_done = true;
                        return false;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_waitFor = current;
                return true;
            }
        }

        static bool IsWaitOver(object waitFor)
        {
            WWW www = waitFor as WWW;
            if (www != null)
                return www.isDone;
            AsyncOperation op = waitFor as AsyncOperation;
            if (op != null)
                return op.isDone;
            Coroutine other = waitFor as Coroutine;
            if (other != null)
                return other.m_done;
            return true;
        }
        #endregion
    }
}
