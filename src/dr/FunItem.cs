using UnityEngine;

namespace dr
{
	/// <summary>
	/// Fun item (one-shot gadget) component.
	/// </summary>
	public class FunItem : MonoBehaviour
	{
	}
}
