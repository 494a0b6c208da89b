/*
 * Declares a social provider that initializes, authenticates, loads and submits achievements and
 * leaderboard values, and shows their UIs. Its authenticate, load and submit calls return nothing
 * and pass their results to the caller's callback instead.
 */
using System;


namespace dr {
    public interface ISocialProvider {
        bool authenticated { get; }
        string userID { get; }
        void Init();
        void Authenticate(Action<string> handler);
        void LoadAchievements(string[] ids, Action<IAchievement[], string> handler);
        void LoadLeaderboard(string id, Action<ILeaderboard, string> handler);
        void SubmitAchievement(string id, float percent, Action<string, string> handler);
        void SubmitLeaderboard(string id, long value, Action<string, string> handler);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
