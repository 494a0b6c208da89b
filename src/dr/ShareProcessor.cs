/*
 * Collects share and Facebook post requests and turns their statuses into Event objects. The
 * caller must call ManualUpdate regularly and then drain PopEvent, which returns null when the
 * queue is empty. Each update advances the first queued Action, then converts every finished share
 * or post status into an event and drops it. Statuses still in progress stay for a later update.
 */
namespace dr
{
	using System.Collections.Generic;
	using UnityEngine;
	using System;

	public class ShareProcessor
	{
		public enum State
		{
			None,
			PostDone,
			PostFailed,
			Canceled,
			Timeout,
			NoInternetConnection,
		};

		public enum ShareType
		{
			None,
			Facebook,
			IOSShare,
		};

		public class Event
		{
			public Event(State s, String m, System.Object p, ShareType st)
			{
				state = s;
				message = m;
				param = p;
				shareType = st;
			}

			public State state;
			public String message = String.Empty;
			public System.Object param;
			public ShareType shareType;
		};

		public ShareProcessor()
		{
		}
		public Event PopEvent()
		{
			return m_events.Count > 0 ? m_events.Dequeue() : null;
		}
		/// <summary>
		/// Always returns true; the outcome only shows up later as a Facebook event, once the post
		/// status settles.
		/// </summary>
		public bool FacebookShare(String text, Texture2D image)
		{
			m_facebookPosts.Add(Facebook.PostPicture(image, text));
			return true;
		}
		/// <summary>
		/// Share.ShareImage already returns a final Shared or Error status, so its event appears on
		/// the next ManualUpdate.
		/// </summary>
		public bool ShareImage(String message, byte[] image, String url)
		{
			m_shares.Add(Share.ShareImage(message, image, url));
			return true;
		}
		public void ManualUpdate()
		{
			// Only the head action advances per call. Created runs postAction; Fired adds
			// App.waitDeltaTime until Constants.waitPostTime and then times out; Complete runs
			// postHandler. The last two remove the action.
			if (m_actions.Count > 0)
			{
				var action = m_actions[0];
				switch (action.state)
				{
					case Action.State.Created:
						action.postAction();
						action.state = Action.State.Fired;
						break;
					case Action.State.Fired:
						action.time += App.waitDeltaTime;
						if (action.time >= Constants.waitPostTime)
						{
							if (action.timeoutHandler != null)
								action.timeoutHandler();
							m_actions.RemoveAt(0);
						}
						break;
					case Action.State.Complete:
						if (action.postHandler != null)
							action.postHandler();
						m_actions.RemoveAt(0);
						break;
				}
			}

			// Walks backwards so that RemoveAt(i) does not shift items not yet visited; as a
			// result, within one update newer shares queue their events before older ones.
			for (int i = m_shares.Count - 1; i >= 0; i--)
			{
				var status = m_shares[i];
				switch (status.status)
				{
					case Share.ShareStatus.Status.Shared:
						m_events.Enqueue(new Event(State.PostDone, String.Empty, null, ShareType.IOSShare));
						break;
					case Share.ShareStatus.Status.Cancelled:
						m_events.Enqueue(new Event(State.Canceled, String.Empty, null, ShareType.IOSShare));
						break;
					case Share.ShareStatus.Status.Error:
						m_events.Enqueue(new Event(State.PostFailed, status.errorMessage, null, ShareType.IOSShare));
						break;
					// Other states skip removal, so the status is polled again on the next update.
					default:
						continue;
				}

				m_shares.RemoveAt(i);
			}

			for (int i = m_facebookPosts.Count - 1; i >= 0; i--)
			{
				var status = m_facebookPosts[i];
				switch (status.status)
				{
					case Facebook.ActionStatus.Status.Done:
						m_events.Enqueue(new Event(State.PostDone, "Posted", null, ShareType.Facebook));
						break;
					case Facebook.ActionStatus.Status.Cancelled:
						m_events.Enqueue(new Event(State.Canceled, String.Empty, null, ShareType.Facebook));
						break;
					case Facebook.ActionStatus.Status.Error:
						m_events.Enqueue(new Event(State.PostFailed, "An error occurred during posting", null, ShareType.Facebook));
						break;
					default:
						continue;
				}

				m_facebookPosts.RemoveAt(i);
			}
		}

		private List<Facebook.ActionStatus> m_facebookPosts = new List<Facebook.ActionStatus>();
		private List<Share.ShareStatus> m_shares = new List<Share.ShareStatus>();

		/// <summary>
		/// A queued deferred post step; its state and time drive the timeout handling in
		/// ManualUpdate.
		/// </summary>
		private class Action
		{
			public enum State
			{
				Created,
				Fired,
				Complete,
			};

			public System.Action	postAction;
			public System.Object	postParam;
			public System.Action	postHandler;
			public System.Action	timeoutHandler;

			public State			state;
			public float			time;
		};

		private List<Action> m_actions		= new List<Action>(4);
		private Queue<Event> m_events		= new Queue<Event>(4);
	}
}
