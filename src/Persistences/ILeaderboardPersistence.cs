using QwirkleClassLibrary.Players;

namespace QwirkleClassLibrary.Persistences
{
    /// <summary>
    /// Common interface for persistence of the leaderboard.
    /// </summary>
    public interface ILeaderboardPersistence
    {
        /// <summary>
        /// Save the leaderboard.
        /// </summary>
        void SaveLeaderboard(Leaderboard leaderboard);

        /// <summary>
        /// Load the leaderboard.
        /// </summary>
        /// <returns>The leaderboard</returns>
        Leaderboard LoadLeaderboard();
    }
}
