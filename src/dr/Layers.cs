using UnityEngine;

namespace dr
{
	/// <summary>
	/// The engine layers the game tests against, read by Init.
	/// </summary>
	public static class Layers
	{
		static int m_enemies = 0;
		static int m_hat = 0;
		static int m_kickable = 0;

		/// <summary>
		/// Mask of the "enemy" and "enemy_fat" layers.
		/// </summary>
		public static int enemies { get { return m_enemies; } }
		public static int hat { get { return m_hat; } }
		public static int kickable { get { return m_kickable; } }

		public static void Init()
		{
			m_enemies = ToMask(LayerMask.NameToLayer("enemy")) | ToMask(LayerMask.NameToLayer("enemy_fat"));
			m_hat = LayerMask.NameToLayer("hat");
			m_kickable = LayerMask.NameToLayer("kickable");
		}

		public static int ToMask(int layer)
		{
			return 1 << layer;
		}
	}
}
