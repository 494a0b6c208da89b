using UnityEngine;

namespace dr
{
	/// <summary>
	/// Special item data of the shop.
	/// </summary>
	public class SpecialItem : MonoBehaviour
	{
	}
}
