using UnityEngine;

namespace dr
{
	/// <summary>
	/// Container of a generated level's street sectors.
	/// </summary>
	public class SectorContainer : MonoBehaviour
	{
	}
}
