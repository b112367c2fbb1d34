using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace QwirkleClassLibrary.Players
{
    /// <summary>
    /// Class that will keep the game the best score played
    /// </summary>
    [DataContract]
    public class Leaderboard : INotifyPropertyChanged
    {
        /// <summary>
        /// List of the score stored in the game data. It is part of the leaderboard.
        /// </summary>
        [DataMember]
        private ObservableCollection<Score> leaderboard = new ObservableCollection<Score>();

        /// <summary>
        /// Raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the leadboard.
        /// </summary>
        public ReadOnlyObservableCollection<Score> Lb => new ReadOnlyObservableCollection<Score>(this.leaderboard);

        /// <summary>
        /// Raise the event when a property changes
        /// </summary>
        /// <param name="propertyName">the name of the property being changed.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Detect if a player is registered in the leaderboard
        /// </summary>
        /// <param name="playerTag">the nickname of the player</param>
        /// <returns>the index where the player is registered.
        /// Are -1 if the player has no registration</returns>
        public int IsPlayerIn(string playerTag)
        {
            // Linear scan with case-sensitive ordinal comparison; the first matching name wins,
            // and an empty board returns -1.
            for (int i = 0; i < this.leaderboard.Count; i++)
            {
                if (playerTag == this.leaderboard[i].PlayerName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Add a collection a score in to the game. If the players has register himself in the game, it will update the score if the score is better
        /// </summary>
        /// <param name="scoreBoard">The dictionnary of scores</param>
        public void AddScoreInLead(ReadOnlyDictionary<string, int> scoreBoard)
        {
            // Read once so every player from this game gets the same timestamp.
            DateTime now = DateTime.Now;

            bool isVictory = true;
            // Highest score first, ties broken by name, so only the first entry counts as the
            // victory; a tied runner-up gets none.
            foreach (var scoreGame in scoreBoard.OrderByDescending(x => x.Value).ThenBy(x => x.Key))
            {
                int index = this.IsPlayerIn(scoreGame.Key);

                if (index != -1)
                {
                    // The date is refreshed for every returning player, even when the new score is
                    // not better.
                    this.leaderboard[index].Date = now;

                    if (isVictory)
                    {
                        this.leaderboard[index].Victories++;
                        OnPropertyChanged(nameof(this.Lb));
                    }

                    // Strictly greater only, so Points keeps the best score played rather than the
                    // latest one.
                    if (scoreGame.Value > this.leaderboard[index].Points)
                    {
                        this.leaderboard[index].Points = scoreGame.Value;
                        OnPropertyChanged(nameof(this.Lb));
                    }
                }
                else
                {
                    // A new entry starts at one victory only if this player topped the game.
                    int nbVictory = 0;
                    if (isVictory)
                    {
                        nbVictory = 1;
                    }

                    Score score = new Score(scoreGame.Key, now, scoreGame.Value, nbVictory);
                    this.leaderboard.Add(score);
                    OnPropertyChanged(nameof(this.Lb));
                }

                // Cleared after the first entry so the remaining players are recorded as
                // non-winners.
                isVictory = false;
            }

            // Sort the leaderboard.
            this.leaderboard = new ObservableCollection<Score>(this.leaderboard.OrderByDescending(x => x.Points).ThenByDescending(x => x.Victories));
            OnPropertyChanged(nameof(this.Lb));
        }
    }
}
