using QwirkleClassLibrary.Boards;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;

namespace QwirkleClassLibrary.Games
{
    /// <summary>
    /// Common interface for different kind of rules.
    /// </summary>
    public interface IRules
    {
        /// <summary>
        /// Create a new Board associated with the IRules instance.
        /// </summary>
        /// <returns>A new Board object.</returns>
        Board CreateBoard();

        /// <summary>
        /// Create a tilebag associated with the IRules instance.
        /// </summary>
        /// <param name="nbSet"></param>
        /// <returns>A new TileBag object.</returns>
        TileBag CreateTileBag(int nbSet);

        /// <summary>
        /// Check if the move of the player is allowed according to the rules.
        /// </summary>
        /// <param name="t">Tile</param>
        /// <param name="x">Position x on the board.</param>
        /// <param name="y">Position y on the board.</param>
        /// <param name="b">Board associated with the IRules object</param>
        /// <returns>Boolean value, if the move is allowed or correct.</returns>
        bool IsMoveCorrect(Tile t, int x, int y, Board b);

        /// <summary>
        /// Check if the surrounding cells allow the tile to be played.
        /// </summary>
        /// <param name="previousTilesFound"></param>
        /// <param name="tile"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="b">Board associated with the IRules object</param>
        /// <returns></returns>
        bool CheckExtendedSurroundingCells(ref bool previousTilesFound, Tile tile, int x, int y, int dx, int dy, Board b);

        /// <summary>
        /// Check if the given cells are in line with the given position.
        /// </summary>
        /// <param name="cells"></param>
        /// <param name="b">Board associated with the IRules object</param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        bool CheckTilesInLine(List<Cell> cells, Board b, int x, int y);

        /// <summary>
        /// Determines if the game is over.
        /// </summary>
        /// <param name="player"></param>
        /// <returns>Game status</returns>
        bool CheckGameOver(Player player);
    }
}
