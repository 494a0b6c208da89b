using UnityEngine;

/// <summary>
/// Which sector scene a generated level is built from and the sector it starts in.
/// </summary>
public class GeneratedLevel : MonoBehaviour
{
	public enum Scene
	{
		City_Night,
		City_Day,
		Overpass,
		Park,
		Canalization,
		Roofs,
		NightRoad,
		Dump,
		Tutorial
	}

	public Scene		_Scene;
	public GameObject	_StartSector;
}
