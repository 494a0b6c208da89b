using UnityEngine;

/// <summary>
/// A set of images a screen draws together (ui.Screen.CreateImageGroups).
/// </summary>
[System.Serializable]
public class UI_ImageGroup
{
	public ui.Image.InspectorParams2[]	_Images;

	/// <summary>
	/// Adds the images to the layer.
	/// </summary>
	public void Create(ui.Layer layer)
	{
		if(_Images == null)
			return;

		foreach(ui.Image.InspectorParams2 image in _Images)
			layer.CreateImage(image);
	}
}
