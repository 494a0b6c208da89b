using System;
using UnityEngine;

/// <summary>
/// The game's fixed data ("Core/GlobalParams"): levels, missions, shop items, locations and the
/// account's rules.
/// </summary>
public class GlobalParams : MonoBehaviour
{
	[Serializable]
	public class GuiParams
	{
		public AudioClip	_ButtonSound;
	}

	[Serializable]
	public class TutorialParams
	{
		/// <summary>The tutorial level prefab (holds a LevelDesc).</summary>
		public GameObject	_Level;
	}

	public GuiParams			_GUI = new GuiParams();
	public TutorialParams		_Tutorial = new TutorialParams();
	public dr.ShopItemBase[]	_ShopItems;
	public dr.Location[]		_Locations;

	/// <summary>Level prefabs in map order; the first is open at the start.</summary>
	public GameObject[]			_Levels;
	/// <summary>Special level prefabs; one a day, in turn.</summary>
	public GameObject[]			_SpecialLevels;
	/// <summary>Missions in rank order: mission i is done at rank i.</summary>
	public dr.Mission[]			_Missions;

	/// <summary>Energy points when full.</summary>
	public int					_MaxEnergy = 5;
	/// <summary>Minutes for one energy point to refill.</summary>
	public int					_EnergyMinutes = 20;
	/// <summary>Bonus of the n-th day in a row; past the last, the last one again.</summary>
	public dr.DailyBonus[]		_DailyBonuses;

	public int					_InitialCash;
	public int					_InitialCoins;
	public int					_InitialBatteries;

	/// <summary>The level or special level prefab with that level id, or null.</summary>
	public GameObject GetLevel(string levelID)
	{
		foreach(GameObject[] levels in new GameObject[][] { _Levels, _SpecialLevels })
		{
			if(levels == null)
				continue;
			foreach(GameObject level in levels)
			{
				LevelDesc desc = level ? level.GetComponent<LevelDesc>() : null;
				if(desc && desc._LevelID == levelID)
					return level;
			}
		}
		return null;
	}
}
