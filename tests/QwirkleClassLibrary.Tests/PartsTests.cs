/*
 * Checks Tile equality and ordering, TileBag removal and Board cell bounds directly, without a
 * Game.
 */
using QwirkleClassLibrary.Boards;
using QwirkleClassLibrary.Tiles;
using static QwirkleClassLibrary.Tests.Setup;

namespace QwirkleClassLibrary.Tests;

public class PartsTests
{
    [Fact]
    public void Tiles_AreEqualByColorAndShapeAndOrderByColorFirst()
    {
        Assert.Equal(T("Red Star"), T("Red Star"));
        Assert.NotEqual(T("Red Star"), T("Blue Star"));
        // Red sorts before Blue even with a later shape, and Square before Star within the same
        // colour, so colour is compared first.
        Assert.True(T("Red Star") < T("Blue Square"));
        Assert.True(T("Red Square") < T("Red Star"));

        TileBag bag = new(1);
        Assert.True(bag.RemoveTileInBag(T("Red Star")));
        // A bag made with 1 holds 36 tiles with one Red Star, so a second removal of that tile
        // fails and 35 are left.
        Assert.False(bag.RemoveTileInBag(T("Red Star")));
        Assert.Equal(35, bag.TilesBag.Count);
    }

    [Fact]
    public void Board_FillsACellOnceAndOnlyInsideTheGrid()
    {
        Board board = new(3, 2);
        Assert.True(board.AddTileInCell(2, 1, T("Red Star")));
        Assert.False(board.AddTileInCell(2, 1, T("Blue Star")));
        Assert.False(board.AddTileInCell(3, 1, T("Blue Star")));
        Assert.Null(board.GetCell(0, 2));
        // The cells list is row by row: (2,1) on a board three columns wide is index 1 * 3 + 2 =
        // 5.
        Assert.Equal(T("Red Star"), board.GetCells()[5].Tile);
    }
}
