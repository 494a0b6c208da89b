using UnityEngine;

namespace dr
{
	/// <summary>
	/// In-app product data of the shop.
	/// </summary>
	public class InAppProduct : MonoBehaviour
	{
	}
}
