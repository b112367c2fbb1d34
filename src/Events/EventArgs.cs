using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;

namespace QwirkleClassLibrary.Events;

/// <summary>
/// Class that produce an event if there are an issue with the players.
/// </summary>
public class AddPlayerNotifiedEventArgs(string returnedNotified) : EventArgs
{
    /// <summary>
    /// Holds both error and success messages, since AddPlayerInGame reports either.
    /// </summary>
    public string ReturnedNotified { get; private set; } = returnedNotified;
}
/// <summary>
/// Class that produce an event if there are an issue with the next player.
/// </summary>
public class NextPlayerNotifiedEventArgs(Player player) : EventArgs
{
    public Player Player { get; private set; } = player;
}
/// <summary>
/// Class that produce an event if there are an issue with the tile placement.
/// </summary>
public class PlaceTileNotifiedEventArgs(Tile tile, string reason) : EventArgs
{
    public Tile Tile { get; private set; } = tile;
    public string Reason { get; private set; } = reason;
}
/// <summary>
/// Class that produce an event if there is an issue with the end of the game.
/// </summary>
public class EndOfGameNotifiedEventArgs(Player player)
{
    /// <summary>
    /// This class and SwapTilesNotifiedEventArgs do not derive from EventArgs.
    /// EventHandler&lt;T&gt; accepts them anyway, since it places no constraint on T.
    /// </summary>
    public Player Player { get; private set; } = player;
}
/// <summary>
/// Class that produce an event if there are an issue with the Swap of Tiles.
/// </summary>
public class SwapTilesNotifiedEventArgs(string reason)
{
    public string Reason { get; private set; } = reason;
}
