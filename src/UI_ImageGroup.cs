using UnityEngine;

/// <summary>
/// A set of images a screen draws together (ui.Screen.CreateImageGroups).
/// </summary>
[System.Serializable]
public class UI_ImageGroup
{
	public ui.Image.InspectorParams2[]	_Images;
}
