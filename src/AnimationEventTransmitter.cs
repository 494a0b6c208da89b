/*
 * Passes each animation event on to the single delegate, when one is set.
 */
using UnityEngine;

public class AnimationEventTransmitter : MonoBehaviour
{
	public EventReceiver m_delegate1;
	
	public delegate void EventReceiver(AnimationEvent ae);
	
	public void Event1(AnimationEvent ae)
	{
		if(m_delegate1 != null) {
			m_delegate1(ae);
		}
	}
}
