using System.Runtime.Serialization;

namespace QwirkleClassLibrary.Players
{
    /// <summary>
    /// Saved as part of the leaderboard JSON; the constructor is not run when a score is loaded.
    /// </summary>
    [DataContract]
    public class Score
    {
        /// <summary>
        /// Only settable here, so a score stays bound to the same player name.
        /// </summary>
        [DataMember]
        public string PlayerName { get; private set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int Points { get; set; }

        [DataMember]
        public int Victories { get; set; }

        /// <summary>
        /// Score of a player
        /// </summary>
        /// <param name="playerName">the name of the player</param>
        /// <param name="date">the date of the game</param>
        /// <param name="points">the points</param>
        /// <param name="victories">the victories nb</param>

        public Score(string playerName, DateTime date, int points, int victories)
        {
            PlayerName = playerName;
            Date = date;
            Points = points;
            Victories = victories;
        }

        public override string ToString()
        {
            // Date is formatted with the current culture, so the text varies by machine.
            return PlayerName + " / " + Date + " / " + Points + " / " + Victories;
        }
    }
}
