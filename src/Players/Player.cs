using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using QwirkleClassLibrary.Tiles;

namespace QwirkleClassLibrary.Players
{
    /// <summary>
    /// The class player that the game uses.
    /// Manipulation of adding the tiles is in the class.
    /// </summary>
    [DataContract]
    public class Player : INotifyPropertyChanged
    {
        /// <summary>
        /// Serialized through this field, not the Tiles property; DataContract deserialization runs
        /// no constructor or field initializer, so the stored list is what comes back.
        /// </summary>
        [DataMember]
        private ObservableCollection<Tile> tiles = new ObservableCollection<Tile>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Player"/> class.
        /// </summary>
        /// <param name="name">the name of the player overrided by the constructor of the chidren</param>
        public Player(string name)
        {
            // Empty names are rejected as well as null ones.
            if ((name == null) || string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(name);
            }
            else
            {
                this.NameTag = name;
                // Replaces the collection from the field initializer; no handler can be attached
                // yet, so the setter's notification reaches no one.
                this.Tiles = new ObservableCollection<Tile>();
            }
        }

        /// <summary>
        /// Gets or sets the name of the player
        /// </summary>
        [DataMember]
        public string NameTag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the player is playing
        /// </summary>
        [DataMember]
        public bool IsPlaying { get; set; }

        public ObservableCollection<Tile> Tiles
        {
            get => this.tiles;

            set
            {
                this.tiles = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise the event when a property changes
        /// </summary>
        /// <param name="propertyName">the name of the property being changed.</param>
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Add a tile to the deck of the player
        /// </summary>
        /// <param name="tile">the tile added</param>
        public void AddTileToPlayer(Tile tile)
        {
            this.Tiles.Add(tile);
            // The collection already raises CollectionChanged; this also raises PropertyChanged
            // for listeners bound to the Tiles property.
            this.OnPropertyChanged(nameof(this.Tiles));
        }

        /// <summary>
        /// Remove a tile to the player
        /// </summary>
        /// <param name="tile">the tile that will be removed</param>
        /// <returns>If the tile is removed. No problems should occurs unless the tile is not in the players tiles.</returns>
        public bool RemoveTileToPlayer(Tile tile)
        {
            // Remove matches by Tile.Equals, so the first tile with the same colour and shape
            // goes, not necessarily this instance.
            if (this.Tiles.Remove(tile))
            {
                this.OnPropertyChanged(nameof(this.Tiles));
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
