using QwirkleClassLibrary.Players;
using System.Runtime.Serialization.Json;

namespace QwirkleClassLibrary.Persistences
{
    /// <summary>
    /// Persistence of the leaderboard in json format using DataContractJsonSerializer
    /// </summary>
    public class LeaderboardPersistenceJson : ILeaderboardPersistence
    {
        /// <summary>
        /// Save the leaderboard to the "Leaderboard.json" file
        /// </summary>
        /// <param name="leaderboard">the leaderboard to save</param>
        public void SaveLeaderboard(Leaderboard leaderboard)
        {
            DataContractJsonSerializer dcjs = new(typeof(Leaderboard));
            using (Stream stream = File.Create("Leaderboard.json"))
            {
                dcjs.WriteObject(stream, leaderboard);
            }
        }

        /// <summary>
        /// Load the leaderboard from the "Leaderboard.json" file
        /// </summary>
        /// <returns>the leaderboard</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public Leaderboard LoadLeaderboard()
        {
            DataContractJsonSerializer dcjs = new(typeof(Leaderboard));
            // Throws if Leaderboard.json does not exist; there is no fallback as for the game.
            using (Stream stream = File.OpenRead("Leaderboard.json"))
            {
                // A null or wrong-typed result becomes InvalidOperationException so callers never
                // get null.
                return (dcjs.ReadObject(stream) as Leaderboard) ?? throw new InvalidOperationException();
            }
        }
    }
}
