using dr;

/// <summary>
/// The social platform's achievements and leaderboards, through an ISocialProvider (none: every call does nothing).
/// </summary>
public class Social
{
    ISocialProvider m_provider;

    public Social(ISocialProvider provider)
    {
        m_provider = provider;
        if (m_provider != null)
            m_provider.Init();
    }

    public void Authenticate()
    {
        if (m_provider == null)
            return;
        m_provider.Authenticate(OnResult);
    }

    /// <summary>
    /// Completes the achievement "rank_" + rank.
    /// </summary>
    public void OnRankReached(int rank)
    {
        if (m_provider == null)
            return;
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
        if (m_provider != null)
            m_provider.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        if (m_provider != null)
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
