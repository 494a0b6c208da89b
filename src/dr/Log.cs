namespace dr
{
	/// <summary>
	/// Error log of the dr code, through DR_LOG.
	/// </summary>
	public static class Log
	{
		public static void Error(string error)
		{
			DR_LOG.Error(error);
		}
	}
}
