using UnityEngine;

namespace dr.ui
{
	/// <summary>
	/// Font asset holder. Text is drawn with GUI.Label, so it holds nothing.
	/// </summary>
	public class Fonts : MonoBehaviour
	{
	}
}
