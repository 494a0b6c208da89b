using UnityEngine;

namespace dr
{
	/// <summary>
	/// Point where two street sectors connect.
	/// </summary>
	public class SectorConnectionPoint : MonoBehaviour
	{
	}
}
