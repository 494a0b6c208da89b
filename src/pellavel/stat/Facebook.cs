namespace pellavel.stat
{
	using System;
	using System.Collections.Generic;
	using dr;
	using FBUnity = global::Facebook.Unity.FB;

	public class Facebook : dr.stat.IStatisticsSystem
	{
		public void Init()
		{
			if (!m_initialized)
			{
				if (!dr.Facebook.initialized)
					return;

				m_initialized = true;

				StartSession();
			}
		}

		private void StartSession()
		{
			if (!m_initialized || m_onSession)
				return;

#if !UNITY_EDITOR
			FBUnity.LogAppEvent("fb_mobile_activate_app");
#endif
			m_onSession = true;
		}

		private void StopSession()
		{
			if (!m_initialized)
				return;
			if (m_onSession && !App.InApp.onBuyingProducts)
			{
				m_onSession = false;
			}
		}

		public void OnPause(bool pause)
		{
			if (!m_initialized)
				return;

			if (!pause)
			{
				StartSession();
			}
			else
			{
				StopSession();
			}
		}

		public void OnQuit()
		{
			if (!m_initialized)
				return;
		}

		public void SendEvent(string eventName, dr.stat.EventPropertyCollection properties)
		{
			if (!m_initialized)
				return;

			if (eventName.StartsWith("menu_"))
			{
				Dictionary<string, object> fbParams = ToDictionaryOrEmpty(properties);
				fbParams.Add("fb_content_id", eventName.Substring(5));
				fbParams.Add("fb_content_type", "menu");
				FBUnity.LogAppEvent("fb_mobile_content_view", null, fbParams);
			}
			FBUnity.LogAppEvent(eventName, null, ToDictionary(properties));
			switch (eventName)
			{
				case "tutorialComplete":
					FBUnity.LogAppEvent("fb_mobile_tutorial_completion", null, ToDictionary(properties));
					break;
				case "missionComplete":
					int levelNumber = GetParamAsInt("missionNumber", properties) + 1;
					Dictionary<string, object> fbParams = ToDictionaryOrEmpty(properties);
					fbParams.Add("fb_level", "Rank" + levelNumber);
					FBUnity.LogAppEvent("fb_mobile_level_achieved", null, fbParams);
					break;
				case "productPurchased":
					int revenueCents = GetParamAsInt("revenue", properties);
					FBUnity.LogPurchase(revenueCents * 0.01f, "USD", ToDictionary(properties));
					break;
				case "itemBought":
					{
						int hcCost = GetParamAsInt("hc", properties);
						if (hcCost > 0)
							FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "specialOfferBought":
					{
						int hcCost = GetParamAsInt("hc", properties);
						if (hcCost > 0)
							FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "weaponUpgrade":
					{
						int hcCost = GetParamAsInt("hc", properties);
						if (hcCost > 0)
							FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "weaponFinishUpgrade":
					{
						int hcCost = GetParamAsInt("hc", properties);
						if (hcCost > 0)
							FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "chargeEnergy":
					{
						int hcCost = GetParamAsInt("hc", properties);
						FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "resurrect":
					{
						int hcCost = GetParamAsInt("hc", properties);
						FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "resurrectSurvival":
					{
						int hcCost = GetParamAsInt("hc", properties);
						FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "resurrectTournament":
					{
						int hcCost = GetParamAsInt("hc", properties);
						FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "dailyChallengeExtraTryBought":
					{
						int hcCost = GetParamAsInt("hc", properties);
						FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
				case "tournamentJoin":
					{
						int hcCost = GetParamAsInt("hc", properties);
						if(hcCost > 0)
							FBUnity.LogAppEvent("fb_mobile_spent_credits", (float)hcCost, ToDictionary(properties));
					}
					break;
			}
		}

		public void FlushEvents()
		{
			if (!m_initialized)
				return;
		}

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

		private int GetLevelNumber()
		{
			int result;
			if (!int.TryParse(App.account.lastCompleteLevelID, out result))
			{
				return 0;
			}
			return result;
		}

		private int GetLevelNumber(dr.stat.EventPropertyCollection properties)
		{
			dr.stat.EventPropertyCollection levelProperties;
			if (!properties.subproperties.TryGetValue("level", out levelProperties))
			{
				return 255;
			}
			string levelID = GetParam("levelID", levelProperties);
			string[] parts = levelID.Split('#');
			if (parts.Length != 2)
			{
				return 255;
			}
			int result;
			if (!int.TryParse(parts[1], out result))
			{
				return 255;
			}
			return result;
		}

		private Dictionary<string, object> ToDictionaryOrEmpty(dr.stat.EventPropertyCollection properties)
		{
			Dictionary<string, object> dictionary = this.ToDictionary(properties);
			if (dictionary != null)
				return dictionary;
			return new Dictionary<string, object>();
		}

		private Dictionary<string, object> ToDictionary(dr.stat.EventPropertyCollection properties)
		{
			if (properties == null)
			{
				return null;
			}
			int count = properties.properties.Count + properties.subproperties.Count;
			if (count == 0)
			{
				return null;
			}
			Dictionary<string, object> dictionary = new Dictionary<string, object>(count);
			foreach (KeyValuePair<string, dr.stat.EventProperty> property in properties.properties)
			{
				switch (property.Value.valueType)
				{
				case dr.stat.EventProperty.ValueType.String:
					dictionary.Add(property.Key, property.Value.stringValue);
					break;
				case dr.stat.EventProperty.ValueType.Float:
					dictionary.Add(property.Key, property.Value.floatValue);
					break;
				case dr.stat.EventProperty.ValueType.Int:
					dictionary.Add(property.Key, property.Value.intValue);
					break;
				case dr.stat.EventProperty.ValueType.Bool:
					dictionary.Add(property.Key, property.Value.boolValue ? 1 : 0);
					break;
				default:
					dictionary.Add(property.Key, property.Value.GetValueAsString());
					break;
				}
			}
			foreach (KeyValuePair<string, dr.stat.EventPropertyCollection> subproperty in properties.subproperties)
			{
				Dictionary<string, object> subdictionary = this.ToDictionary(subproperty.Value);
				if (subdictionary != null)
				{
					dictionary.Add(subproperty.Key, subdictionary);
				}
			}
			return dictionary;
		}

		private static bool m_initialized = false;

		static private bool m_onSession = false;
	}
}
