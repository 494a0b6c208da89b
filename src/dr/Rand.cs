namespace dr
{
	/// <summary>
	/// The game's random numbers.
	/// </summary>
	public static class Rand
	{
		static System.Random m_random = new System.Random();

		/// <summary>
		/// In [0, 1).
		/// </summary>
		public static float Value { get { return (float)m_random.NextDouble(); } }
		public static float value { get { return Value; } }

		/// <summary>
		/// In [0, n).
		/// </summary>
		public static int Random(int n)
		{
			return m_random.Next(n);
		}
	}
}
