using UnityEngine;

namespace dr
{
	/// <summary>
	/// Kicker component that knocks enemies back.
	/// </summary>
	public class Kicker : MonoBehaviour
	{
	}
}
