/*
 * Tracks three one-time social rewards. Each reward moves forward through None, WaitAction,
 * ActionDone and Given. Each state is saved as an integer key named after the reward plus "State"
 * in the "rewards" preferences group. Reset must run first, because every setter does nothing
 * until m_prefs is loaded.
 */
using UnityEngine;
using dri;

namespace dr
{
	public static class RewardManager
	{
		public enum RewardState
		{
			None,
			WaitAction,
			ActionDone,
			Given
		}
		
		static private RewardState m_followTwitterState = RewardState.None;
		static private RewardState m_inviteState = RewardState.None;
		static private RewardState m_shareState	= RewardState.None;
		
		static public RewardState followTwitterState 	{ 
			get { return m_followTwitterState;			}
			set { SetState(value, ref m_followTwitterState, "followTwitter"); }
		}
		
		static public RewardState inviteState 			{ 
			get { return m_inviteState;		}
			set { SetState(value, ref m_inviteState, "invite"); }
		}
		
		static public RewardState shareState 			{ 
			get { return m_shareState;	}
			set { SetState(value, ref m_shareState, "share"); }
		}
		
		/// <summary>
		/// Null until Reset runs. SetState checks it so that assignments made before loading are
		/// dropped.
		/// </summary>
		static private PlayerPreferences.Prefs m_prefs;
		
		static public void Reset()
		{
			
			m_prefs = App.prefs.GetPrefs("rewards");
			Load(ref m_followTwitterState, "followTwitter");
			Load(ref m_inviteState, "invite");
			Load(ref m_shareState, "share");
		}
		
		static private void Load(ref RewardState state, string name)
		{
			// A true boolean stored under the bare name overrides the saved integer, so the state
			// reads as Given.
			state = (RewardState)(m_prefs.GetInt(name+"State"));
			if(m_prefs.GetBool(name) == true) {
				state = RewardState.Given;
			}
		}
		
		/// <summary>
		/// Allows only forward moves. WaitAction is accepted only from None, ActionDone only from
		/// WaitAction, and Given from any earlier state. It returns false and saves nothing when
		/// the move is refused, the state is unchanged or prefs are not loaded. The property
		/// setters discard this result, so a refused assignment fails silently. Setting None falls
		/// to the default branch and is always refused.
		/// </summary>
		static private bool SetState(RewardState newState, ref RewardState state, string name)
		{
			if(m_prefs == null) {
				return false;
			}
			if(state == newState) {
				return false;
			}
			switch(newState) {
			case RewardState.WaitAction:
				if(state != RewardState.None) {
					return false;
				}
				break;
			case RewardState.ActionDone:
				if(state != RewardState.WaitAction) {
					return false;
				}
				break;
			case RewardState.Given:
				if(state == RewardState.Given) 	{
					return false;
				}
				// Entering Given credits a Money of (1000, 0) and saves the account before the new
				// state is stored.
				App.account.AddMoney(new Money(1000, 0));
				App.account.Save();
				break;
			default:
				return false;
			}
			state = newState;
			m_prefs.SetInt((int)newState, name+"State");
			App.prefs.Save();
			return true;
		}
	}
}
