/*
 * Checks how Game adds players, starts, deals tiles, orders turns, refills and swaps hands, ends
 * and resets. Most tests start from Started or AnnPlaying, then set hands with Hand and trim the
 * bag with LeaveInBag, so the tile counts checked are known in advance. Events are caught in local
 * variables so that refusal messages can be matched by substring and the order of turns can be
 * recorded.
 */
using QwirkleClassLibrary.Games;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;
using static QwirkleClassLibrary.Tests.Setup;

namespace QwirkleClassLibrary.Tests;

public class GameTests
{
    [Fact]
    public void AddPlayerInGame_AddsNamesWithZeroScoreAndDropsBlanks()
    {
        Game game = new();
        // The blank name is dropped without making the call fail, so three players are added from
        // four entries.
        Assert.True(game.AddPlayerInGame(["Ann", " ", "Bob", "Cid"]));
        Assert.Equal(["Ann", "Bob", "Cid"], game.PlayerList.Select(p => p.NameTag));
        Assert.Equal([0, 0, 0], game.ScoreBoard.Values);
    }

    /// <summary>
    /// Each row gives whether the game is already running, a fragment of the expected message, and
    /// the names to add; one name and five names both fall outside the accepted count.
    /// </summary>
    [Theory]
    [InlineData(false, "minimum of 2 players", "Ann")]
    [InlineData(false, "minimum of 2 players", "A", "B", "C", "D", "E")]
    [InlineData(false, "Name alreay taken", "Ann", "Ann")]
    [InlineData(true, "The game is running", "Cid", "Dan")]
    public void AddPlayerInGame_RefusesWithMessage(bool running, string message, params string[] names)
    {
        Game game = running ? Started() : new Game();
        string said = "";
        game.PlayerAddNotified += (_, e) => said = e.ReturnedNotified;
        Assert.False(game.AddPlayerInGame([.. names]));
        Assert.Contains(message, said);
        // A refused call adds nobody: the running game still has its two players and the new game
        // still has none.
        Assert.Equal(running ? 2 : 0, game.PlayerList.Count);
    }

    [Fact]
    public void StartGame_NeedsTwoPlayersThenMakesBoardAndBag()
    {
        Game game = new();
        // With no players, StartGame leaves the game stopped instead of throwing.
        game.StartGame();
        Assert.False(game.GameRunning);
        game.AddPlayerInGame(["Ann", "Bob"]);
        game.StartGame();
        Assert.True(game.GameRunning);
        // The board is 17 columns by 14 rows, compared as doubles, which gives 238 cells; the new
        // bag holds 108 tiles.
        Assert.Equal((17.0, 14.0), (game.Board.Columns, game.Board.Rows));
        Assert.Equal(17 * 14, game.Board.GetCells().Count);
        Assert.Equal(108, game.GetTileBag().TilesBag.Count);
    }

    [Fact]
    public void GiveTilesToPlayers_DealsSixTilesOutOfTheBag()
    {
        Game game = Started();
        game.GiveTilesToPlayers();
        Assert.All(game.PlayerList, p => Assert.Equal(6, p.Tiles.Count));
        // Two players each take six tiles, so 108 - 12 = 96 tiles are left in the bag.
        Assert.Equal(96, game.GetTileBag().TilesBag.Count);
    }

    [Fact]
    public void TurnOrder_BiggestGroupStartsThenTurnsWrap()
    {
        Assert.Throws<ArgumentException>(() => new Game().SetFirstPlayer(new Game().PlayerList));
        Game game = Started("Ann", "Bob", "Cid");
        Hand(game.PlayerList[0], "Red Square|Blue Round");
        // Ann's two tiles share nothing, while Bob's two reds and Cid's two clubs each form a
        // group of two; the test expects Bob, listed before Cid, to start.
        Hand(game.PlayerList[1], "Red Square|Red Round|Blue Star");
        Hand(game.PlayerList[2], "Green Club|Yellow Club");
        List<string> told = [];
        game.NextPlayerNotified += (_, e) => told.Add(e.Player.NameTag);
        // No player is marked as playing yet, so GetPlayingPlayer throws.
        Assert.Throws<ArgumentException>(game.GetPlayingPlayer);

        Assert.Equal("Bob", game.SetFirstPlayer(game.PlayerList));
        Assert.Same(game.PlayerList[1], game.GetPlayingPlayer());
        Assert.Equal("Cid", game.SetNextPlayer());
        // After Cid, the last in the list, the turn wraps to Ann at index 0, and each change is
        // also reported through NextPlayerNotified.
        Assert.Equal("Ann", game.SetNextPlayer());
        Assert.Equal(["Bob", "Cid", "Ann"], told);
    }

    [Fact]
    public void DrawTiles_RefillsToSixUntilTheBagRunsOut()
    {
        Game game = Started();
        Player ann = Hand(game.PlayerList[0], "Red Square|Blue Round");
        // A hand of two is refilled with four tiles, so 108 - 4 = 104 are left.
        Assert.True(game.DrawTiles(ann));
        Assert.Equal(6, ann.Tiles.Count);
        Assert.Equal(104, game.GetTileBag().TilesBag.Count);

        // Only one tile is left in the bag, so an empty hand can get just that tile and DrawTiles
        // returns false.
        TileBag bag = LeaveInBag(game, 1);
        Hand(ann, "");
        Assert.False(game.DrawTiles(ann));
        Assert.Single(ann.Tiles);
    }

    [Fact]
    public void SwapTiles_PutsTilesBackAndRefillsTheHand()
    {
        Game game = AnnPlaying();
        game.GiveTilesToPlayers();
        Player ann = game.PlayerList[0];
        List<Tile> given = [ann.Tiles[0], ann.Tiles[1]];
        // The tiles are taken out of the hand before SwapTiles, which then puts these same objects
        // (checked by reference) back into the bag and refills the hand from it.
        given.ForEach(t => ann.Tiles.Remove(t));

        Assert.True(game.SwapTiles(ann, given));
        Assert.Equal(6, ann.Tiles.Count);
        Assert.Equal(96, game.GetTileBag().TilesBag.Count);
        Assert.All(given, t => Assert.Contains(game.GetTileBag().TilesBag, b => ReferenceEquals(b, t)));
    }

    /// <summary>
    /// The rows cover a tile already placed this turn, an empty swap, and a bag of one that cannot
    /// replace two tiles; in each case the given tiles return to the hand and the bag keeps its
    /// count.
    /// </summary>
    [Theory]
    [InlineData(true, 2, 96, "after placing some")]
    [InlineData(false, 0, 96, "at least one tile")]
    [InlineData(false, 2, 1, "Not enough tiles")]
    public void SwapTiles_RefusesAndGivesTheTilesBack(bool placed, int count, int bagLeft, string reason)
    {
        Game game = AnnPlaying();
        game.GiveTilesToPlayers();
        Player ann = game.PlayerList[0];
        // (8,7) is the board centre: 17 / 2 and 14 / 2, rounded down.
        if (placed) Assert.True(game.PlaceTile(ann, ann.Tiles[0], 8, 7));
        TileBag bag = LeaveInBag(game, bagLeft);
        List<Tile> given = ann.Tiles.Take(count).ToList();
        given.ForEach(t => ann.Tiles.Remove(t));
        string said = "";
        game.SwapTilesNotified += (_, e) => said = e.Reason;

        Assert.False(game.SwapTiles(ann, given));
        Assert.Contains(reason, said);
        Assert.Equal(placed ? 5 : 6, ann.Tiles.Count);
        Assert.Equal(bagLeft, bag.TilesBag.Count);
    }

    /// <summary>
    /// The board holds only a Red Square. A Blue Round shares nothing with it, so Ann has no move
    /// and the game ends with 12 tiles in the bag but not with 13. A Red Round can still be played.
    /// An empty bag and an empty hand also end the game.
    /// </summary>
    [Theory]
    [InlineData(12, "Blue Round", "", true)]
    [InlineData(12, "Red Round", "", false)]
    [InlineData(13, "Blue Round", "", false)]
    [InlineData(0, "", "Red Round", true)]
    public void CheckGameOver_EndsWhenNoMoveIsLeftOrTheBagAndHandAreEmpty(int bagLeft, string annHand, string bobHand, bool over)
    {
        Game game = AnnPlaying();
        Player ann = Hand(game.PlayerList[0], annHand);
        Hand(game.PlayerList[1], bobHand);
        Put(game.Board, "8,7 Red Square");
        LeaveInBag(game, bagLeft);
        Player? ended = null;
        game.EndOfGameNotified += (_, e) => ended = e.Player;

        Assert.Equal(over, game.CheckGameOver(ann));
        Assert.Equal(over ? ann : null, ended);
        Assert.Equal(!over, game.GameRunning);
        // Ending stops the game and adds 6 points to the score of the player who ended it.
        Assert.Equal(over ? 6 : 0, game.ScoreBoard["Ann"]);
    }

    [Fact]
    public void ClearGame_EmptiesEverything()
    {
        Game game = AnnPlaying();
        Assert.True(Play(game, "8,7 Red Square"));
        game.ClearGame();
        Assert.Empty(game.PlayerList);
        Assert.Empty(game.ScoreBoard);
        Assert.Empty(game.CellsUsed);
        Assert.False(game.GameRunning);
        // After ClearGame the bag is null, not empty.
        Assert.Null(game.GetTileBag());
        Assert.False(game.Board.HasOccupiedCase());
    }
}
