using UnityEngine;

namespace dr
{
	/// <summary>
	/// Suit data of the shop.
	/// </summary>
	public class SuitData : MonoBehaviour
	{
	}
}
