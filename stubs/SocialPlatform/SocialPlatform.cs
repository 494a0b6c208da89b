// Plain stand-in for the device's social platform (achievements and leaderboards), a sign-in service.
using System;
using System.Collections.Generic;
using dr;

/// <summary>
/// The platform's achievements and leaderboards kept in memory; sign-in always succeeds, submissions need it.
/// </summary>
public class SocialPlatform : ISocialProvider
{
    #region Types
    public class Achievement : IAchievement
    {
        public string id;
        public float percent;
    }

    class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public long value { get; set; }
    }
    #endregion

    #region Fields
    const string NOT_AUTHENTICATED = "not authenticated";

    bool m_authenticated;
    Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();
    Dictionary<string, Leaderboard> m_leaderboards = new Dictionary<string, Leaderboard>();

    /// <summary>How often each UI was asked for.</summary>
    public int achievementsUIShown;
    public int leaderboardUIShown;
    #endregion

    #region ISocialProvider
    public bool authenticated { get { return m_authenticated; } }
    public string userID { get { return m_authenticated ? "player-1" : string.Empty; } }

    public void Init()
    {
    }

    public void Authenticate(Action<string> handler)
    {
        m_authenticated = true;
        handler(null);
    }

    public void LoadAchievements(string[] ids, Action<IAchievement[], string> handler)
    {
        List<IAchievement> found = new List<IAchievement>();
        foreach (string id in ids)
        {
            Achievement a;
            if (m_achievements.TryGetValue(id, out a))
                found.Add(a);
        }
        handler(found.ToArray(), m_authenticated ? null : NOT_AUTHENTICATED);
    }

    public void LoadLeaderboard(string id, Action<ILeaderboard, string> handler)
    {
        Leaderboard l;
        m_leaderboards.TryGetValue(id, out l);
        handler(l, m_authenticated ? null : NOT_AUTHENTICATED);
    }

    /// <summary>Keeps the highest percent reached.</summary>
    public void SubmitAchievement(string id, float percent, Action<string, string> handler)
    {
        if (!m_authenticated)
        {
            handler(id, NOT_AUTHENTICATED);
            return;
        }
        Achievement a;
        if (!m_achievements.TryGetValue(id, out a))
            m_achievements[id] = a = new Achievement { id = id };
        a.percent = Math.Max(a.percent, percent);
        handler(id, null);
    }

    /// <summary>Keeps the highest value submitted.</summary>
    public void SubmitLeaderboard(string id, long value, Action<string, string> handler)
    {
        if (!m_authenticated)
        {
            handler(id, NOT_AUTHENTICATED);
            return;
        }
        Leaderboard l;
        if (!m_leaderboards.TryGetValue(id, out l))
            m_leaderboards[id] = l = new Leaderboard { id = id, value = value };
        l.value = Math.Max(l.value, value);
        handler(id, null);
    }

    public void ShowAchievementsUI()
    {
        ++achievementsUIShown;
    }

    public void ShowLeaderboardUI()
    {
        ++leaderboardUIShown;
    }
    #endregion
}
