/*
 * Turns touches for finger ids 0 to 7 into swipes and taps. AddTouch moves each finger's Gesture
 * record through its phases. A move or release at least the swipe length from the start becomes
 * one swipe. A release within the tap distance and time becomes a tap. Results collect in lists,
 * read as arrays through Swipes and Taps, until ClearGestures or Reset empties them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ui
{
public class Gestures
{
	private class Gesture
	{
		public enum Phase
		{
			None,
			Began,
			Move,
			Ended,
			Recognized,
			Canceled,
		}
		
		public Phase				phase;
		public Vector2				startPos;
		public Vector2				currentPos;
		public float				distance;
		public float				begunTime;
	};
	
	public struct Swipe
	{
		public enum Type
		{
			None,
			Left,
			Right,
			Up,
			Down,
			Diagonal_Left,
			Diagonal_Right,
		};
		
		public Type		type;
		public int		originX;
		public int		originY;
	};
	
	public struct Tap
	{
		public int		x;
		public int		y;
	};
	
	/// <summary>
	/// swipeLength and maxTapDist are fractions of the screen width in pixels. For example, 0.1 on
	/// a 1080-pixel-wide screen gives 108 pixels. maxTapTime uses the same units as
	/// dri.App.realTime.
	/// </summary>
	public Gestures(float swipeLength, float maxTapDist, float maxTapTime)
	{
		m_gestures = new Gesture[8];
		for(int i = 0; i < m_gestures.Length; ++i)
		{
			Gesture g = new Gesture();
			ResetGesture(g);
			m_gestures[i] = g;
		}
		
		m_swipes = new List<Swipe>(8);
		m_taps = new List<Tap>(8);
		
		m_swipeLength = UnityEngine.Screen.width * swipeLength;
		m_maxTapDist = UnityEngine.Screen.width * maxTapDist;
		m_maxTapTime = maxTapTime;
	}

	/// <summary>
	/// Each read builds a new array from the list.
	/// </summary>
	public Swipe[] Swipes
	{
		get { return m_swipes.ToArray(); }
	}
	
	public Tap[] Taps
	{
		get { return m_taps.ToArray(); }
	}
	
	public void Reset()
	{
		ClearGestures();
		foreach (Gesture g in m_gestures)
		{
			ResetGesture(g);
		}
	}

	public void AddTouch(Touch t)
	{
		// Ids outside the eight slots are ignored.
		if(t.id < 0 || t.id >= m_gestures.Length)
		{
			Warning("invalid finger id=" + t.id);
			return;
		}
		
		Gesture g = m_gestures[t.id];
		switch(t.phase)
		{
			case Touch.Phase.Begin:
			{
				// Begin always restarts the record, even if the previous gesture on this finger
				// never finished.
				if(g.phase != Gesture.Phase.Ended && 
					g.phase != Gesture.Phase.Recognized && 
					g.phase != Gesture.Phase.Canceled &&
					g.phase != Gesture.Phase.None)
				{
					Warning("invalid gesture phase=" + g.phase + " touch phase=" + t.phase);
				}
				ResetGesture(g);
				g.phase = Gesture.Phase.Began;
				g.startPos = new Vector2(t.x, t.y);
				g.currentPos = g.startPos;
				g.begunTime = dri.App.realTime;
			}
			break;
			
			case Touch.Phase.Move:
			{
				// After a swipe is recognized, later moves and the release are ignored, so one
				// drag yields one swipe.
				if(g.phase == Gesture.Phase.Recognized)
				{
					break;
				}
			
				if(g.phase != Gesture.Phase.Began && g.phase != Gesture.Phase.Move)
				{
					Warning("invalid gesture phase=" + g.phase + " touch phase=" + t.phase);
				}
				else
				{
					g.phase = Gesture.Phase.Move;
					Vector2 pos = new Vector2(t.x, t.y);
					g.currentPos = pos;
					RecognizeSwipe(g, pos);
				}
			}
			break;
			
			case Touch.Phase.End:
			{
				if(g.phase == Gesture.Phase.Recognized)
				{
					break;
				}
			
				if(g.phase != Gesture.Phase.Began && g.phase != Gesture.Phase.Move)
				{
					Warning("invalid gesture phase=" + g.phase + " touch phase=" + t.phase);
					g.phase = Gesture.Phase.Ended;
				}
				else
				{
					Vector2 pos = new Vector2(t.x, t.y);
					// The swipe test comes first, so a release far enough away counts as a swipe
					// and never as a tap.
					if(RecognizeSwipe(g, pos))
					{
						break;
					}
					
					// Tap example: maxTapDist 0.02 on a 1000-pixel-wide screen gives 20 pixels. A
					// release 15 pixels from the start, within maxTapTime, adds a tap at the start
					// position, not the release point.
					float dist = Vector2.Distance(g.startPos, pos);
					if(dist <= m_maxTapDist && dri.App.realTime - g.begunTime <= m_maxTapTime)
					{
						AddTap(g.startPos);
					}
					
					g.phase = Gesture.Phase.Ended;
				}
			}
			break;

			case Touch.Phase.Abort:
			{
			    if(g.phase != Gesture.Phase.Began && 
			        g.phase != Gesture.Phase.Move &&
					g.phase != Gesture.Phase.Recognized)
				{
					Warning("invalid gesture phase=" + g.phase + " touch phase=" + t.phase);
				}
				// Abort cancels without adding anything. A swipe already added stays in the list.
				g.phase = Gesture.Phase.Canceled;
			}
			break;
		}		
	}
	
	public void ClearGestures()
	{
		m_swipes.Clear();
		m_taps.Clear();
	}
	
	/// <summary>
	/// Direction comes from the dominant axis, and ties go horizontal. A delta of (30, -40) has the
	/// larger y magnitude and a negative y, so it is reported as Up. The swipe's origin is the
	/// start position truncated to ints.
	/// </summary>
	private bool RecognizeSwipe(Gesture g, Vector2 pos)
	{
		float distance = Vector2.Distance(pos, g.startPos);
		if(distance < m_swipeLength)
		{
			return false;
		}

		g.phase = Gesture.Phase.Recognized;
		Vector2 direction = pos - g.startPos;
		direction.Normalize();
		if(Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
		{
			AddSwipe((direction.x < 0.0f ? Swipe.Type.Left : Swipe.Type.Right), g.startPos);
		}
		else
		{
			AddSwipe((direction.y < 0.0f ? Swipe.Type.Up : Swipe.Type.Down), g.startPos);
		}
		
		return true;
	}

	private void AddSwipe(Swipe.Type type, Vector2 origin)
	{
		Swipe swipe;
		swipe.type = type;
		swipe.originX = (int)origin.x;
		swipe.originY = (int)origin.y;
		m_swipes.Add(swipe);
	}	

	private void AddTap(Vector2 pos)
	{
		Tap tap;
		tap.x = (int)pos.x;
		tap.y = (int)pos.y;
		m_taps.Add(tap);
	}	


	private void ResetGesture(Gesture g)
	{
		g.phase = Gesture.Phase.None;
		g.startPos = Vector2.zero;
		g.currentPos = Vector2.zero;
		g.distance = 0.0f;
		g.begunTime = 0.0f;
	}

	private void Warning(string warning)
	{
	}

	private Gesture[]		m_gestures;
	private List<Swipe>		m_swipes;
	private List<Tap>		m_taps;

	private float			m_swipeLength;
	private float			m_maxTapDist;
	private float			m_maxTapTime;
};
}
