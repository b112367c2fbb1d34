// Plays one short turn each for two to four players named on the command line, then saves the
// game (Game.xml) and adds its scores to the leaderboard (Leaderboard.json), in the current folder.
using QwirkleClassLibrary.Games;
using QwirkleClassLibrary.Persistences;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;

Game game = new();
game.PlayerAddNotified += (_, e) => Console.WriteLine($"[players] {e.ReturnedNotified}");
game.NextPlayerNotified += (_, e) => Console.WriteLine($"[turn] {e.Player.NameTag} plays");
game.PlaceTileNotified += (_, e) => Console.WriteLine($"[place] {e.Tile}{e.Reason}");
game.SwapTilesNotified += (_, e) => Console.WriteLine($"[swap] {e.Reason}");
game.EndOfGameNotified += (_, e) => Console.WriteLine($"[end] game over, {e.Player.NameTag} finished");

if (!game.AddPlayerInGame([.. args])) return 1;
game.StartGame();
game.GiveTilesToPlayers();
game.SetFirstPlayer(game.PlayerList);
foreach (Player p in game.PlayerList)
    Console.WriteLine($"{p.NameTag}'s hand: {string.Join(", ", p.Tiles)}");

// The first tile goes to the centre, then each other tile is tried on the cell to its right.
Player player = game.GetPlayingPlayer();
int x = (int)game.Board.Columns / 2, y = (int)game.Board.Rows / 2;
Tile first = player.Tiles[0];
Console.WriteLine($"{player.NameTag} places {first} at ({x},{y}): {game.PlaceTile(player, first, x, y)}");
foreach (Tile tile in player.Tiles.ToList())
{
    if (game.PlaceTile(player, tile, x + 1, y))
    {
        Console.WriteLine($"{player.NameTag} places {tile} at ({x + 1},{y})");
        break;
    }
}
Console.WriteLine($"{player.NameTag} scores {game.GetPlayerScore(player, game.CellsUsed, game.Board)}");
game.EmptyCellUsed();
game.DrawTiles(player);
game.SetNextPlayer();

// The next player swaps two tiles, taking them out of the hand first.
player = game.GetPlayingPlayer();
List<Tile> swapped = [player.Tiles[0], player.Tiles[1]];
swapped.ForEach(t => player.Tiles.Remove(t));
Console.WriteLine($"{player.NameTag} swaps {string.Join(", ", swapped)}: {game.SwapTiles(player, swapped)}");
Console.WriteLine($"{player.NameTag}'s hand: {string.Join(", ", player.Tiles)}");
Console.WriteLine($"Game over: {game.CheckGameOver(player)}");

GamePersistenceXml gamePersistence = new();
gamePersistence.SaveGame(game);
Game loaded = gamePersistence.LoadGame();
Console.WriteLine("Loaded from Game.xml:");
foreach (Player p in loaded.PlayerList)
    Console.WriteLine($"  {p.NameTag}{(p.IsPlaying ? " (playing)" : "")}: {loaded.ScoreBoard[p.NameTag]} points, hand {string.Join(", ", p.Tiles)}");
foreach (var cell in loaded.Board.GetCells().Where(c => !c.IsFree))
    Console.WriteLine($"  ({cell.GetX},{cell.GetY}) {cell.Tile}");
Console.WriteLine($"  {loaded.GetTileBag().TilesBag.Count} tiles in the bag");

LeaderboardPersistenceJson leaderboardPersistence = new();
Leaderboard leaderboard = File.Exists("Leaderboard.json") ? leaderboardPersistence.LoadLeaderboard() : new Leaderboard();
leaderboard.AddScoreInLead(game.ScoreBoard);
leaderboardPersistence.SaveLeaderboard(leaderboard);
Console.WriteLine("Leaderboard (name / date / points / victories):");
foreach (Score score in leaderboard.Lb)
    Console.WriteLine($"  {score}");
return 0;
