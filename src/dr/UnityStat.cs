/*
 * Forwards a fixed set of game statistics events to Unity Analytics as custom events, each with
 * its own parameter set. Names starting with menu_ or window_ are dropped first, and any name not
 * in the switch is silently ignored. Parameters are read with defaults, so absent values become
 * "unknown" or 0 rather than failing. The pause, first-run, quit and flush hooks are empty.
 */
namespace dr
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Analytics;
	using Analytics = UnityEngine.Analytics.Analytics;

	public class UnityStat : stat.IStatisticsSystem
	{
		public void OnPause(bool pause)
		{
		}

		public void OnFirstRun()
		{
		}

		public void OnQuit()
		{
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "TutorialComplete" would match no case.
		/// </summary>
		public void SendEvent(string eventName, stat.EventPropertyCollection properties)
		{
			// The prefix filter runs before the switch, so menu and window events never reach
			// Analytics, even if a case is later added for them.
			if (eventName.StartsWith("menu_") || eventName.StartsWith("window_"))
				return;

			switch (eventName)
			{
				case "tutorialComplete":
					Analytics.CustomEvent(eventName);
					break;
				case "missionComplete":
					{
						// The mission number is passed on as read, with no offset; a missing one
						// is sent as 0.
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("mission", GetParamAsInt("missionNumber", properties));
						Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "productPurchased":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						// Revenue is forwarded as the integer the caller supplied; no unit
						// conversion happens here.
						eventParams.Add("id", GetParam("id", properties));
						eventParams.Add("revenue", GetParamAsInt("revenue", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "itemBought":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("id", GetParam("id", properties));
						// sc and hc are both always sent, as 0 when the property is absent.
						eventParams.Add("sc", GetParamAsInt("sc", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "specialOfferBought":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("id", GetParam("id", properties));
						eventParams.Add("revenue", GetParamAsInt("revenue", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "weaponUpgrade":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("id", GetParam("id", properties));
						// param goes out as its string value; GetParam reads stringValue whatever
						// the property type.
						eventParams.Add("param", GetParam("param", properties));
						eventParams.Add("sc", GetParamAsInt("sc", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "weaponFinishUpgrade":
					{
						// Same fields as weaponUpgrade, under its own event name.
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("id", GetParam("id", properties));
						eventParams.Add("param", GetParam("param", properties));
						eventParams.Add("sc", GetParamAsInt("sc", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "chargeEnergy":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "backpackSlotUnlock":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("slotIndex", GetParamAsInt("slotIndex", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
				case "resurrect":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						// All three resurrect variants report the same "resurrect" event name and
						// differ only in the type field: resurrect, survival or tournament.
						eventParams.Add("type", "resurrect");
						eventParams.Add("levelID", GetParam("levelID", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent("resurrect", eventParams);
					}
					break;
				case "resurrectSurvival":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("type", "survival");
						eventParams.Add("levelID", GetParam("levelID", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent("resurrect", eventParams);
					}
					break;
				case "resurrectTournament":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("type", "tournament");
						eventParams.Add("levelID", GetParam("levelID", properties));
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent("resurrect", eventParams);
					}
					break;
				case "dailyChallengeExtraTryBought":
					{
						Dictionary<string, object> eventParams = new Dictionary<string, object>();
						eventParams.Add("hc", GetParamAsInt("hc", properties));
						UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
					}
					break;
			}
		}

		public void FlushEvents()
		{
		}

		/// <summary>
		/// A missing key yields "unknown"; properties itself must be non-null, since its table is
		/// read directly.
		/// </summary>
		private string GetParam(string name, dr.stat.EventPropertyCollection properties)
		{
			string value = "unknown";
			dr.stat.EventProperty eventProperty;
			if (properties.properties.TryGetValue(name, out eventProperty))
			{
				value = eventProperty.stringValue;
			}
			return value;
		}

		/// <summary>
		/// A missing key yields 0, which callers send as a real value, so in Analytics an absent
		/// value and zero look the same.
		/// </summary>
		private int GetParamAsInt(string name, dr.stat.EventPropertyCollection properties)
		{
			int result = 0;
			dr.stat.EventProperty eventProperty;
			if (properties.properties.TryGetValue(name, out eventProperty))
			{
				result = eventProperty.intValue;
			}
			return result;
		}
	}
}
