using dr;

/// <summary>
/// The social platform's achievements and leaderboards, through an ISocialProvider.
/// </summary>
public class Social
{
    ISocialProvider m_provider;

    public Social(ISocialProvider provider)
    {
        m_provider = provider;
        m_provider.Init();
    }

    public void Authenticate()
    {
        m_provider.Authenticate(OnResult);
    }

    /// <summary>
    /// Completes the achievement "rank_" + rank.
    /// </summary>
    public void OnRankReached(int rank)
    {
        m_provider.SubmitAchievement("rank_" + rank, 100f, OnSubmitted);
    }

    /// <summary>
    /// Submissions go out at once, so nothing is left to save.
    /// </summary>
    public void Save()
    {
    }

    public void ShowAchievementsUI()
    {
        m_provider.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        m_provider.ShowLeaderboardUI();
    }

    void OnResult(string error)
    {
        if (!string.IsNullOrEmpty(error))
            DR_LOG.Warning("Social: " + error);
    }

    void OnSubmitted(string id, string error)
    {
        if (!string.IsNullOrEmpty(error))
            DR_LOG.Warning("Social: " + id + ": " + error);
    }
}
