using QwirkleClassLibrary.Games;

namespace QwirkleClassLibrary.Persistences
{
    /// <summary>
    /// Common interface for persistence of a game.
    /// </summary>
    public interface IGamePersistence
    {
        /// <summary>
        /// Save a game.
        /// </summary>
        void SaveGame(Game game);

        /// <summary>
        /// Load a game.
        /// </summary>
        /// <returns>The loaded game.</returns>
        Game LoadGame();
    }
}
