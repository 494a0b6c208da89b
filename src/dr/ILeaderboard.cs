/*
 * Declares the leaderboard shape: a string id paired with a long value.
 */
namespace dr {
    public interface ILeaderboard {
        string id { get; }
        long value { get; }
    }
}
