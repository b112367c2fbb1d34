/*
 * Saves a Game to Game.xml and a Leaderboard to Leaderboard.json, loads them back and compares
 * their contents, and checks how the leaderboard merges the scores of several games. Each test
 * runs in a fresh temporary folder that becomes the current folder, and Dispose switches back
 * before deleting it.
 */
using QwirkleClassLibrary.Games;
using QwirkleClassLibrary.Persistences;
using QwirkleClassLibrary.Players;
using static QwirkleClassLibrary.Tests.Setup;

namespace QwirkleClassLibrary.Tests;

/// <summary>
/// The persistences write in the current folder, so these tests run in a temporary one.
/// </summary>
public class PersistenceTests : IDisposable
{
    private readonly string previous = Directory.GetCurrentDirectory();
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public PersistenceTests() => Directory.SetCurrentDirectory(folder);

    public void Dispose()
    {
        // The previous folder is restored first so that the temporary one is no longer the current
        // folder when it is deleted.
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void GamePersistenceXml_KeepsTheGameAndGivesANewOneWithoutFile()
    {
        GamePersistenceXml persistence = new();
        // With no Game.xml yet, LoadGame gives a new game with no players instead of throwing.
        Assert.Empty(persistence.LoadGame().PlayerList);

        Game game = Started();
        game.GiveTilesToPlayers();
        game.SetFirstPlayer(game.PlayerList);
        Player player = game.GetPlayingPlayer();
        Assert.True(game.PlaceTile(player, player.Tiles[0], 8, 7));
        // Scoring before saving puts this turn's points in the scoreboard, so the saved scores are
        // checked as well as the hands.
        game.GetPlayerScore(player, game.CellsUsed, game.Board);
        persistence.SaveGame(game);
        Game loaded = persistence.LoadGame();

        Assert.True(loaded.GameRunning);
        Assert.Equal(game.PlayerList.Select(p => (p.NameTag, string.Join(",", p.Tiles))),
                     loaded.PlayerList.Select(p => (p.NameTag, string.Join(",", p.Tiles))));
        Assert.Equal(game.GetPlayingPlayer().NameTag, loaded.GetPlayingPlayer().NameTag);
        Assert.Equal(game.Board.GetCell(8, 7)!.Tile, loaded.Board.GetCell(8, 7)!.Tile);
        // The bags are compared element by element, so the order of the tiles must survive the
        // round trip.
        Assert.Equal(game.GetTileBag().TilesBag, loaded.GetTileBag().TilesBag);
        Assert.Equal(game.ScoreBoard, loaded.ScoreBoard);
        // The loaded game rebuilds ObservableScoreBoard to match its ScoreBoard.
        Assert.Equal(loaded.ScoreBoard, loaded.ObservableScoreBoard);
    }

    [Fact]
    public void Leaderboard_AddsGamesKeepsBestPointsAndSorts()
    {
        Leaderboard leaderboard = new();
        leaderboard.AddScoreInLead(new Dictionary<string, int> { ["Ann"] = 10, ["Bob"] = 5 }.AsReadOnly());
        leaderboard.AddScoreInLead(new Dictionary<string, int> { ["Ann"] = 3, ["Bob"] = 8, ["Cid"] = 4 }.AsReadOnly());

        // Ann keeps her best, 10, over 3, and Bob gets 8 over 5. Ann won the first game and Bob
        // the second, so each has one victory and Cid has none. The list is sorted by points,
        // highest first.
        Assert.Equal([("Ann", 10, 1), ("Bob", 8, 1), ("Cid", 4, 0)],
                     leaderboard.Lb.Select(s => (s.PlayerName, s.Points, s.Victories)));
        // IsPlayerIn gives the index in the sorted list, or -1 when the name is absent.
        Assert.Equal(2, leaderboard.IsPlayerIn("Cid"));
        Assert.Equal(-1, leaderboard.IsPlayerIn("Dan"));
    }

    [Fact]
    public void LeaderboardPersistenceJson_KeepsTheScores()
    {
        LeaderboardPersistenceJson persistence = new();
        // Without Leaderboard.json, loading throws, which is why Program checks that the file
        // exists first.
        Assert.Throws<FileNotFoundException>(persistence.LoadLeaderboard);
        Leaderboard leaderboard = new();
        leaderboard.AddScoreInLead(new Dictionary<string, int> { ["Ann"] = 10, ["Bob"] = 5 }.AsReadOnly());
        persistence.SaveLeaderboard(leaderboard);

        Assert.Equal(leaderboard.Lb.Select(s => (s.PlayerName, s.Points, s.Victories, s.Date.ToString())),
                     persistence.LoadLeaderboard().Lb.Select(s => (s.PlayerName, s.Points, s.Victories, s.Date.ToString())));
    }
}
