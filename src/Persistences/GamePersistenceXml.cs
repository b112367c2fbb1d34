using QwirkleClassLibrary.Games;
using System.Runtime.Serialization;

namespace QwirkleClassLibrary.Persistences
{
    /// <summary>
    /// Persitence of the game in xml format using DataContractSerializer
    /// </summary>
    public class GamePersistenceXml : IGamePersistence
    {
        /// <summary>
        /// Save a game in the "Game.xml" file
        /// </summary>
        /// <param name="game">the game to save</param>
        public void SaveGame(Game game)
        {
            // Keeps shared references as one object in the XML, so a tile or player referenced
            // twice stays the same instance.
            DataContractSerializer dcs = new(typeof(Game), new DataContractSerializerSettings { PreserveObjectReferences = true}); // capture les refs donc pas de perte de ref
            // Overwrites Game.xml in the current working directory.
            using (Stream stream = File.Create("Game.xml"))
            {
                dcs.WriteObject(stream, game);
            }
        }

        /// <summary>
        /// Load a game from the "Game.xml" file or creates a new one if not existing
        /// </summary>
        /// <returns>a game</returns>
        public Game LoadGame()
        {
            // Reading uses plain settings; the saved file's reference markup is still read back.
            DataContractSerializer dcs = new(typeof(Game));
            try
            {
                using (Stream stream = File.OpenRead("Game.xml"))
                {
                    return dcs.ReadObject(stream) as Game;
                }
            }
            catch
            {
                return new Game();
            }
        }
    }
}
