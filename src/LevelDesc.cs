using System.Collections.Generic;
using UnityEngine;
using pellavel.ads;

/// <summary>
/// A level prefab: its place and icons on the map and the generated level it plays. The instance
/// made from it runs the level (dr.ISectorManager).
/// </summary>
public class LevelDesc : dr.Level, dr.ISectorManager
{
	public DRStyle_Image	_Icon;
	public DRStyle_Image	_IconInactive;
	public float			_MapX;
	public float			_MapY;
	public GeneratedLevel	_GeneratedLevel;
	public bool				_Special;

	#region Properties

	/// <summary>The level's UID, built from its level id.</summary>
	public dr.UID prefabUID { get { return new dr.UID(_LevelID); } }

	/// <summary>A special level: playable again only after the account's special level timer.</summary>
	public bool special { get { return _Special; } }

	#endregion

	#region Level instance

	/// <summary>Starts the level with no light probe objects; the tutorial shows its start ad.</summary>
	public void Init()
	{
		m_lightProbeObjects.Clear();
		if(tutorial)
			AdManager.ShowTutorialStart();
	}

	/// <summary>Restarts the level: the auto-destroy objects of the last run go.</summary>
	public void Restart()
	{
		DestroyLightProbeObjects(true);
	}

	/// <summary>Updates the current enemies by the game delta time; the back button leaves the level.</summary>
	public void ManualUpdate()
	{
		if(App.backButtonPressed)
			Leave();
		else if(App.enemies != null)
			App.enemies.UpdateEnemies(App.gameDeltaTime);
	}

	/// <summary>Destroys every object still registered, while they can still reach this level.</summary>
	public void ManualDestroy()
	{
		DestroyLightProbeObjects(false);
	}

	/// <summary>The level keeps nothing that must react to an app pause.</summary>
	public void OnAppPause()
	{
	}

	/// <summary>
	/// Back to the map: the tutorial is skipped for good and loads the tutorial-skip ad, any other level the
	/// return-to-map ad; the map shows it.
	/// </summary>
	void Leave()
	{
		if(tutorial)
		{
			dr.Account.Settings set = App.account.settings;
			set.tutorialShown = true;
			App.account.settings = set;
			App.account.SaveSettings();
			AdManager.LoadTutorialSkip();
		}
		else
			AdManager.LoadReturnToMap();
		App.LoadMainMenu(DR_Menu.MenuScreen.Map);
	}

	/// <summary>This is the tutorial level's instance.</summary>
	bool tutorial { get { return App.currentLevelPrefab.gameObject == App.globalParams._Tutorial._Level; } }

	public void AddLightProbeObject(GameObject gameObject, bool autoDestroy)
	{
		m_lightProbeObjects[gameObject] = autoDestroy;
	}

	public void RemoveLightProbeObject(GameObject gameObject)
	{
		m_lightProbeObjects.Remove(gameObject);
	}

	void DestroyLightProbeObjects(bool autoDestroyOnly)
	{
		foreach(KeyValuePair<GameObject, bool> pair in new List<KeyValuePair<GameObject, bool>>(m_lightProbeObjects))
		{
			if(autoDestroyOnly && !pair.Value)
				continue;
			m_lightProbeObjects.Remove(pair.Key);
			if(pair.Key)
				DestroyImmediate(pair.Key);
		}
	}

	#endregion

	Dictionary<GameObject, bool> m_lightProbeObjects = new Dictionary<GameObject, bool>();
}
