/*
 * Keeps the game grid as one flat observable list holding a cell for each position, built row by
 * row in the constructor. Placement and lookup scan that list for matching coordinates. ReadCells
 * change notifications let bound views refresh.
 */
using QwirkleClassLibrary.Tiles;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QwirkleClassLibrary.Boards
{
    [DataContract]
    public class Board : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setter swaps in a whole new collection and raises the change under the name
        /// ReadCells, which is supplied by CallerMemberName.
        /// </summary>
        public ObservableCollection<Cell> ReadCells
        {
            get
            {
                return cells;
            }
            set
            {
                cells = value;
                OnPropertyChanged();
            }
        }

        [DataMember]
        public double Rows { get; set; }
        [DataMember]
        public double Columns { get; set; }
        [DataMember]
        private ObservableCollection<Cell> cells = new ObservableCollection<Cell>();

        /// <summary>
        /// Cells are stored row by row, so a cell sits at index y * cols + x. For example, with 3
        /// columns, cell (1,2) is at index 7. Zero or negative sizes create no cells.
        /// </summary>
        public Board(int cols, int rows)
        {
            Rows = rows;
            Columns = cols;
            for (int y = 0; y < Rows; y++)
            {
                for (int x = 0; x < Columns; x++)
                {
                    Cell cell = new Cell(x, y);
                    cells.Add(cell);
                }
            }
        }

        /// <summary>
        /// verifie si la grille possede deja des cases occupées
        /// : l'objectif est de savoir si les tuiles tirées pour le joueur, peuvent etre ajoutées.
        /// </summary>
        public bool HasOccupiedCase()
        {
            foreach (var item in cells)
            {
                if (!item.IsFree)
                {
                    OnPropertyChanged(nameof(ReadCells));
                    return true;
                }
            }
            return false;
        }

        public bool AddTileInCell(int x, int y, Tile tile)
        {
            foreach (var item in cells)
            {
                // An occupied cell or coordinates outside the grid make the method return false.
                // For a free cell, the notification is raised before the tile is stored.
                if (item.GetX == x && item.GetY == y && item.IsFree)
                {
                    OnPropertyChanged(nameof(ReadCells));
                    return item.SetTile(tile);
                }
            }
            OnPropertyChanged(nameof(ReadCells));
            return false;
        }

        public List<Cell> GetCells()
        {
            // Returns a new list, so adding or removing items in it leaves the board unchanged,
            // but the Cell objects are shared.
            return cells.ToList();
        }

        /// <summary>
        /// Returns null when no cell has these coordinates.
        /// </summary>
        public Cell? GetCell (int x, int y)
        {
            foreach (var item in cells)
            {
                if (item.GetX == x && item.GetY == y)
                {
                    return item;
                }
            }
            return null;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
           PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    }
}
