/// <summary>
/// How a level counts progress (see dr.LevelProgressHelper); levels of type Normal have none.
/// </summary>
public class LevelProgress
{
	public dr.Level.Type type;
	/// <summary>Survival scores for the bronze, silver and gold cups.</summary>
	public int[] cupScores;

	public LevelProgress(dr.Level.Type type, int[] cupScores)
	{
		this.type = type;
		this.cupScores = cupScores != null ? cupScores : new int[0];
	}

	public static implicit operator bool(LevelProgress progress)
	{
		return progress != null;
	}
}
