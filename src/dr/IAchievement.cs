namespace dr
{
	/// <summary>
	/// An achievement of the social platform.
	/// </summary>
	public interface IAchievement
	{
	}
}
