using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace QwirkleClassLibrary.Tiles
{
    /// <summary>
    /// Only the private tile list is a data member; TilesBag is rebuilt from it after loading, so
    /// it is never stored twice.
    /// </summary>
    [DataContract]
    public class TileBag
    {
        public ReadOnlyCollection<Tile> TilesBag { get; private set; }

        /// <summary>
        /// Bag of tiles for a game with a certain number of sets
        /// </summary>
        /// <param name="nbSet">the number of sets</param>
        /// <exception cref="ArgumentException"></exception>
        public TileBag(int nbSet)
        {
            // Accepts 0 to 3 sets; zero sets gives an empty bag.
            if(nbSet < 0 || nbSet > 3) throw new ArgumentException(nbSet.ToString());
            // Each set adds one tile for every shape and colour pair, so the bag holds nbSet times
            // shapes times colours tiles.
            for (int i = 0; i < nbSet; i++)
            {
                foreach (Shape shape in Enum.GetValues(typeof(Shape)))
                {
                    foreach (Color couleur in Enum.GetValues(typeof(Color)))
                    {
                        Tile tile = new Tile(shape, couleur);
                        tiles.Add(tile);
                    }
                }
            }
            // Wraps the filled list so TilesBag is a live read-only view of it.
            Init();
        }

        [DataMember]
        private readonly List<Tile> tiles = new List<Tile>();

        /// <summary>
        /// Add a tile in the bag
        /// </summary>
        /// <param name="tile">the tile added</param>
        public void AddTileInBag(Tile tile)
        {
            tiles.Add(tile);
        }

        /// <summary>
        /// Remove a tile in the bag
        /// </summary>
        /// <param name="tile">the tile removed</param>
        /// <returns>true if one was removed, else false</returns>
        public bool RemoveTileInBag(Tile tile)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                // Uses the == operator, so which tile matches depends on how Tile defines
                // equality; only the first match is removed.
                if (tiles[i] == tile)
                {
                    tiles.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this restores the read-only view after
        /// loading.
        /// </summary>
        [OnDeserialized]
        private void Init(StreamingContext sc = default)
        {
            TilesBag = tiles.AsReadOnly();
        }
    }
}
