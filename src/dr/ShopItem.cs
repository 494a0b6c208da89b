using UnityEngine;

namespace dr
{
	/// <summary>
	/// Shop item data.
	/// </summary>
	public class ShopItem : MonoBehaviour
	{
	}
}
