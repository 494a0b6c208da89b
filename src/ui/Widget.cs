using UnityEngine;

namespace ui
{
	/// <summary>
	/// Base of the GUI widgets; their screen calls ManualUpdate once a frame.
	/// </summary>
	public class Widget : MonoBehaviour
	{
		public virtual void ManualUpdate()
		{
		}
	}
}
