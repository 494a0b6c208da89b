using System.Collections.Generic;
using dr;
using Newtonsoft.Json;

/// <summary>
/// The social platform's achievements and leaderboards, through an ISocialProvider. Achievements the platform has not
/// accepted yet are kept (in the "social" prefs once saved) and sent again after a successful sign-in.
/// </summary>
public class Social
{
    ISocialProvider m_provider;
    List<string> m_achievements = new List<string>();

    public Social(ISocialProvider provider)
    {
        m_provider = provider;
        m_provider.Init();

        string achievements = App.prefs.GetPrefs("social").GetString("achievements");
        if (!string.IsNullOrEmpty(achievements))
            m_achievements = JsonConvert.DeserializeObject<List<string>>(achievements);
    }

    public void Authenticate()
    {
        m_provider.Authenticate(OnResult);
    }

    /// <summary>
    /// Completes the achievement "rank_" + rank; it is kept until the platform accepts it.
    /// </summary>
    public void OnRankReached(int rank)
    {
        string id = "rank_" + rank;
        if (!m_achievements.Contains(id))
            m_achievements.Add(id);
        m_provider.SubmitAchievement(id, 100f, OnSubmitted);
    }

    /// <summary>
    /// Writes the achievements not accepted yet to the prefs; the caller's save stores them.
    /// </summary>
    public void Save()
    {
        App.prefs.GetPrefs("social").SetString(JsonConvert.SerializeObject(m_achievements), "achievements");
    }

    public void ShowAchievementsUI()
    {
        m_provider.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        m_provider.ShowLeaderboardUI();
    }

    /// <summary>
    /// After a successful sign-in the kept achievements are sent again.
    /// </summary>
    void OnResult(string error)
    {
        if (!string.IsNullOrEmpty(error))
        {
            DR_LOG.Warning("Social: " + error);
            return;
        }
        foreach (string id in m_achievements.ToArray())
            m_provider.SubmitAchievement(id, 100f, OnSubmitted);
    }

    void OnSubmitted(string id, string error)
    {
        if (!string.IsNullOrEmpty(error))
            DR_LOG.Warning("Social: " + id + ": " + error);
        else if (m_achievements.Remove(id))
            Save();
    }
}
