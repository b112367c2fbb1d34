using System.Runtime.Serialization;

namespace QwirkleClassLibrary.Tiles
{
    /// <summary>
    /// Class Tile. This is the main component that form a game.
    /// </summary>
    [DataContract]
    public class Tile : IComparable
    {
        /// <summary>
        /// The shape of the tile
        /// </summary>
        [DataMember]
        private readonly Shape shape;

        /// <summary>
        /// The colors of the tile
        /// </summary>
        [DataMember]
        private readonly Color color;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tile"/> class.
        /// </summary>
        /// <param name="sh">the shape</param>
        /// <param name="co">the color</param>
        public Tile(Shape sh, Color co)
        {
            this.shape = sh;
            this.color = co;
        }

        /// <summary>
        /// Gets the color and shape together. Mainly used for the AI
        /// </summary>
        /// <returns>the color and shape in a string.</returns>
        public string NameColorTile()
        {
            // No separator between colour and shape, unlike ToString, so this string differs from
            // the displayed text.
            return this.color.ToString() + this.shape.ToString();
        }

        /// <summary>
        /// Gets the shape of the tile
        /// </summary>
        public Shape GetShape => this.shape;

        /// <summary>
        /// Gets the color of the tile.
        /// </summary>
        public Color GetColor => this.color;

        /// <summary>
        /// Convert the tile to a string
        /// </summary>
        /// <returns>the color then shape</returns>
        public override string ToString()
        {
            return this.color.ToString() + " " + this.shape.ToString();
        }

        /// <summary>
        /// Compare two object
        /// </summary>
        /// <param name="obj">an object</param>
        /// <returns>0 is the same object.
        /// negative value is the first is is lowest.
        /// positive value, the second is the smallest</returns>
        public int CompareTo(object? obj)
        {
            if (obj == null)
            {
                return 1; // null is the smallest value.
            }

            // Any argument that is not a Tile gives null here, and the field access below then
            // throws NullReferenceException.
            Tile comparant = obj as Tile;

            // Tiles order by colour first; shape only breaks ties within the same colour, both by
            // their enum order.
            if (this.color == comparant.color)
            {
                return this.shape.CompareTo(comparant.shape);
            }
            else
            {
                return this.color.CompareTo(comparant.color);
            }
        }

        /// <summary>
        /// Overrides Object.Equals
        /// </summary>
        /// <param name="obj">an object</param>
        /// <returns>true if the two objects are similare.</returns>
        public override bool Equals(object? obj)
        {
            // The exact type must match, so an instance of a derived type never equals a plain
            // Tile with the same colour and shape.
            if ((obj == null) || (this.GetType() != obj.GetType()))
            {
                return false;
            }
            else
            {
                Tile tile = obj as Tile;
                return (this.color == tile.color) && (this.shape == tile.shape);
            }
        }

        /// <summary>
        /// Overrides Object.GetHashCode
        /// </summary>
        /// <returns>a hash based on the color and shape</returns>
        public override int GetHashCode()
        {
            // Built from the same two fields as Equals so that equal tiles hash alike in
            // dictionaries and sets.
            return HashCode.Combine(this.color, this.shape);
        }

        public static bool operator ==(Tile tile1, Tile tile2)
        {
            // The default comparer treats two nulls as equal and one null as unequal before
            // calling Equals, so null operands do not throw here.
            return EqualityComparer<Tile>.Default.Equals(tile1, tile2);
        }

        public static bool operator !=(Tile tile1, Tile tile2)
        {
            return !(tile1 == tile2);
        }

        public static bool operator <(Tile tile1, Tile tile2)
        {
            // A null left operand throws; a null right operand compares as greater because
            // CompareTo returns 1 for null.
            return tile1.CompareTo(tile2) < 0;
        }

        public static bool operator >(Tile tile1, Tile tile2)
        {
            return tile1.CompareTo(tile2) > 0;
        }

        public static bool operator <=(Tile tile1, Tile tile2)
        {
            return tile1.CompareTo(tile2) <= 0;
        }

        public static bool operator >=(Tile tile1, Tile tile2)
        {
            return tile1.CompareTo(tile2) >= 0;
        }
    }
}
