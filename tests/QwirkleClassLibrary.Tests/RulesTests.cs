/*
 * Checks which moves PlaceTile accepts or refuses, and how GetPlayerScore counts points. Put fills
 * cells outside any turn, so those tiles are not in CellsUsed. Play gives each tile to the playing
 * player and places it through PlaceTile, so it counts as part of the current turn and is scored.
 */
using QwirkleClassLibrary.Games;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;
using static QwirkleClassLibrary.Tests.Setup;

namespace QwirkleClassLibrary.Tests;

public class RulesTests
{
    [Fact]
    public void PlaceTile_FirstTileAnywhereThenNextToIt()
    {
        Game game = AnnPlaying();
        Player ann = Hand(game.PlayerList[0], "Red Square|Red Round|Blue Star");
        Tile square = ann.Tiles[0], round = ann.Tiles[1];
        // The first tile of a turn on an empty board is accepted away from the centre.
        Assert.True(game.PlaceTile(ann, square, 2, 3));
        Assert.True(game.PlaceTile(ann, round, 3, 3));
        Assert.Same(round, game.Board.GetCell(3, 3)!.Tile);
        // CellsUsed keeps the cells in the order they were placed, and the placed tiles leave the
        // hand.
        Assert.Equal([game.Board.GetCell(2, 3), game.Board.GetCell(3, 3)], game.CellsUsed);
        Assert.Equal(["Blue Star"], ann.Tiles.Select(t => t.ToString()));
    }

    /// <summary>
    /// The row (5,5)-(6,5) was played this turn and a Red Club sits at (9,5). The refused moves
    /// are: (9,9) touches nothing, Blue Star breaks the red line, a second Red Square repeats a
    /// tile, (5,6) leaves row 5, (8,5) leaves a gap at (7,5), (5,5) is taken, Green Club is not in
    /// the hand, and any tile is refused while swapping.
    /// </summary>
    [Theory]
    [InlineData(false, "Red Star", 9, 9, "isn't adjacent")]
    [InlineData(false, "Blue Star", 7, 5, "do not match")]
    [InlineData(false, "Red Square", 7, 5, "already placed on the same line")]
    [InlineData(false, "Red Star", 5, 6, "isn't on the same line as the ones previously placed")]
    [InlineData(false, "Red Star", 8, 5, "next / on the same line as the ones previously placed")]
    [InlineData(false, "Red Star", 5, 5, "Cell already used")]
    [InlineData(false, "Green Club", 7, 5, "you can't play")]
    [InlineData(true, "Red Star", 7, 5, "you are swapping")]
    public void PlaceTile_RefusesWrongMoves(bool swapping, string tile, int x, int y, string reason)
    {
        Game game = AnnPlaying();
        Assert.True(Play(game, "5,5 Red Square|6,5 Red Round"));
        Put(game.Board, "9,5 Red Club");
        Player ann = Hand(game.PlayerList[0], "Red Square|Red Star|Blue Star");
        // A tile that is not in the hand is made fresh, which gives the "you can't play" case.
        Tile played = ann.Tiles.FirstOrDefault(t => t.Equals(T(tile))) ?? T(tile);
        game.PlayerSwapping = swapping;
        string said = "";
        game.PlaceTileNotified += (_, e) => said = e.Reason;

        Assert.False(game.PlaceTile(ann, played, x, y));
        Assert.Contains(reason, said);
        // A refused move leaves the hand and CellsUsed as they were.
        Assert.Equal(3, ann.Tiles.Count);
        Assert.Equal(2, game.CellsUsed.Count);
    }

    /// <summary>
    /// Each row checks the row and the column of the new tile separately. In the second, Red Square
    /// joins a red row and a red column. In the third, the Red Square at (1,5) is cut off by the
    /// empty cell (2,5). In the fourth, the line would hold two Red Squares, so the move is
    /// refused.
    /// </summary>
    [Theory]
    [InlineData("5,5 Red Square|7,5 Red Round", "6,5 Red Star", true)]
    [InlineData("5,5 Red Round|6,4 Red Round", "6,5 Red Square", true)]
    [InlineData("4,5 Red Square|1,5 Red Square", "3,5 Red Star", true)]
    [InlineData("5,5 Red Square|7,5 Red Square", "6,5 Red Round", false)]
    public void PlaceTile_ChecksEachLineOnItsOwn(string board, string played, bool accepted)
    {
        Game game = AnnPlaying();
        Put(game.Board, board);
        string said = "";
        game.PlaceTileNotified += (_, e) => said = e.Reason;
        Assert.Equal(accepted, Play(game, played));
        Assert.Equal(accepted ? "" : " : You can't complete this line ! (More than 6 tiles / same tiles on the line)", said);
    }

    [Fact]
    public void GetPlayerScore_AddsTheTurnToTheScoreBoard()
    {
        Game game = AnnPlaying();
        Player ann = game.PlayerList[0];
        Put(game.Board, "5,5 Red Square|6,5 Red Round");
        Assert.True(Play(game, "7,5 Red Star"));
        // The row (5,5)-(7,5) has three tiles, so 3 points; extending it to four at (8,5) the next
        // turn adds 4, giving 7 in all.
        Assert.Equal(3, game.GetPlayerScore(ann, game.CellsUsed, game.Board));
        game.EmptyCellUsed();
        Assert.Empty(game.CellsUsed);
        Assert.True(Play(game, "8,5 Red Club"));
        Assert.Equal(4, game.GetPlayerScore(ann, game.CellsUsed, game.Board));
        Assert.Equal(7, game.ScoreBoard["Ann"]);
        Assert.Contains(new KeyValuePair<string, int>("Ann", 7), game.ObservableScoreBoard);
    }

    /// <summary>
    /// Worked scores: a row of 3 gives 3. In the second row, row 5 (2) plus column 3 (2) gives 4.
    /// In the third, column 3 (3) plus row 5 (2) gives 5. In the fourth, column 3 (3) plus column 4
    /// (4) plus row 5 (2) gives 9. In the fifth, row 5 (3) plus column 6 (4) gives 7. A line of six
    /// gives 6 plus a bonus of 6, so 12, whether it is laid in one turn or finished from three
    /// tiles already down.
    /// </summary>
    [Theory]
    [InlineData("5,5 Red Square|7,5 Red Round", "6,5 Red Star", 3)]
    [InlineData("3,4 Red Round", "3,5 Red Square|4,5 Red Star", 4)]
    [InlineData("3,4 Blue Square|3,6 Green Square", "3,5 Red Square|4,5 Red Round", 5)]
    [InlineData("3,4 Blue Square|3,3 Green Square|4,6 Blue Round|4,7 Green Round|4,8 Yellow Round", "3,5 Red Square|4,5 Red Round", 9)]
    [InlineData("4,5 Red Round|5,5 Red Square|6,2 Blue Star|6,3 Green Star|6,4 Yellow Star", "6,5 Red Star", 7)]
    [InlineData("", "2,3 Green Square|3,3 Green Round|4,3 Green Rhombus|5,3 Green Club|6,3 Green Shuriken|7,3 Green Star", 12)]
    [InlineData("2,3 Green Square|3,3 Green Round|4,3 Green Rhombus", "5,3 Green Club|6,3 Green Shuriken|7,3 Green Star", 12)]
    public void GetPlayerScore_CountsLinesAndTheSixBonusOnce(string board, string played, int score)
    {
        Game game = AnnPlaying();
        Put(game.Board, board);
        Assert.True(Play(game, played));
        Assert.Equal(score, game.GetPlayerScore(game.PlayerList[0], game.CellsUsed, game.Board));
    }
}
