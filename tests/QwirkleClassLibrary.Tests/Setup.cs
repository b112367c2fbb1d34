using QwirkleClassLibrary.Boards;
using QwirkleClassLibrary.Games;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;

namespace QwirkleClassLibrary.Tests;

/// <summary>
/// Builds games in a known state. Tiles are written "Red Square", cells "5,5 Red Square", lists
/// joined with '|'.
/// </summary>
internal static class Setup
{
    /// <summary>A started game of Ann and Bob (or the given names), with hands still empty.</summary>
    public static Game Started(params string[] names)
    {
        Game game = new();
        game.AddPlayerInGame(names.Length == 0 ? ["Ann", "Bob"] : [.. names]);
        game.StartGame();
        return game;
    }

    /// <summary>A started game of Ann and Bob with Ann playing.</summary>
    public static Game AnnPlaying()
    {
        Game game = Started();
        game.PlayerList[0].IsPlaying = true;
        return game;
    }

    /// <summary>Takes tiles out of the bag until only the given number is left.</summary>
    public static TileBag LeaveInBag(Game game, int left)
    {
        TileBag bag = game.GetTileBag();
        while (bag.TilesBag.Count > left) bag.RemoveTileInBag(bag.TilesBag[0]);
        return bag;
    }

    public static Tile T(string text)
    {
        string[] words = text.Split(' ');
        return new Tile(Enum.Parse<Shape>(words[1]), Enum.Parse<Color>(words[0]));
    }

    public static Player Hand(Player player, string tiles)
    {
        player.Tiles.Clear();
        foreach (string tile in Split(tiles)) player.AddTileToPlayer(T(tile));
        return player;
    }

    /// <summary>Puts tiles on the board outside any turn.</summary>
    public static void Put(Board board, string cells)
    {
        foreach (var (x, y, tile) in Split(cells).Select(Parse)) board.AddTileInCell(x, y, tile);
    }

    /// <summary>The playing player takes each tile in hand and places it with PlaceTile.</summary>
    public static bool Play(Game game, string cells)
    {
        Player player = game.GetPlayingPlayer();
        foreach (var (x, y, tile) in Split(cells).Select(Parse))
        {
            player.AddTileToPlayer(tile);
            if (!game.PlaceTile(player, tile, x, y)) return false;
        }
        return true;
    }

    private static (int, int, Tile) Parse(string cell)
    {
        string[] parts = cell.Split(' ', 2);
        string[] xy = parts[0].Split(',');
        return (int.Parse(xy[0]), int.Parse(xy[1]), T(parts[1]));
    }

    private static string[] Split(string list) => list.Split('|', StringSplitOptions.RemoveEmptyEntries);
}
