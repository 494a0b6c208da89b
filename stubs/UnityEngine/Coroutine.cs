// Part of the plain stand-in for the Unity engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A running routine: yielding null waits a frame, a yielded WWW, AsyncOperation or Coroutine is waited for,
	/// a yielded IEnumerator runs nested to completion.</summary>
	public sealed class Coroutine
	{
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_waitFor;
		internal readonly MonoBehaviour owner;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			m_stack.Clear();
		}

		/// <summary>Runs to the next yield unless still waiting.</summary>
		internal void Step()
		{
			if (done || m_waitFor is WWW w && !w.isDone || m_waitFor is AsyncOperation a && !a.isDone || m_waitFor is Coroutine c && !c.done)
				return;
			while (!done)
			{
				IEnumerator top = m_stack.Peek();
				if (!top.MoveNext())
				{
					m_stack.Pop();
					done = m_stack.Count == 0;
					continue;
				}
				m_waitFor = top.Current;
				if (!(m_waitFor is IEnumerator nested))
					return;
				m_stack.Push(nested);
			}
		}
	}
}
