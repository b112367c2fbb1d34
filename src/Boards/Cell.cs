using QwirkleClassLibrary.Tiles;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QwirkleClassLibrary.Boards
{
    [DataContract]
    public class Cell : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        [DataMember]
        public Tile Tile { get; private set; }
        [DataMember]
        private readonly int x;
        [DataMember]
        private readonly int y;

        /// <summary>
        /// Zero is a valid coordinate; negatives throw with both values joined, so (-1, 2) gives
        /// "-12".
        /// </summary>
        public Cell(int x, int y)
        {
            if (x < 0 || y < 0)
            {
                throw new ArgumentException($"{x}{y}");
            }
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// accessor to the value of x
        /// </summary>
        public int GetX => x;

        /// <summary>
        /// accessor to the value of y
        /// </summary>
        public int GetY => y;

        /// <summary>
        /// accessor to deduce if this cell has a tile or not.
        /// </summary>
        public bool IsFree => Tile == null;

        /// <summary>
        /// A cell is filled once: later calls return false and keep the first tile. Passing null
        /// returns true yet leaves the cell free.
        /// </summary>
        public bool SetTile(Tile addedTile)
        {
            if (Tile == null)
            {
                Tile = addedTile;
                OnPropertyChanged(nameof(Tile));
                return true;
            }
            return false;
        }
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
