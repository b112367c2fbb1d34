using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using QwirkleClassLibrary.Boards;
using QwirkleClassLibrary.Events;
using QwirkleClassLibrary.Players;
using QwirkleClassLibrary.Tiles;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QwirkleClassLibrary.Games;

/// <summary>
/// Game class that will manage the game.
/// Only members marked DataMember are persisted, so PlayerSwapping and event subscribers are not
/// carried over when a game is serialized and restored.
/// </summary>
[DataContract]
public class Game : IPlayer, IRules, INotifyPropertyChanged
{
    /// <summary>
    /// This is the same size CreateBoard uses. StartGame and ClearGame replace this instance.
    /// </summary>
    [DataMember] private Board board = new(17, 14);
    [DataMember] private readonly List<Player> players = [];
    [DataMember] private readonly Dictionary<string, int> scoreBoard = [];
    /// <summary>
    /// This mirrors scoreBoard for data binding and is rebuilt by SetScoreBoard.
    /// </summary>
    [DataMember] private readonly ObservableCollection<KeyValuePair<string, int>> observableScoreBoard = [];
    /// <summary>
    /// Holds the cells filled during the current turn, in placement order. Placement rules and
    /// scoring read it, and only EmptyCellUsed or ClearGame empties it.
    /// </summary>
    [DataMember] private readonly List<Cell> cellUsed = [];
    [DataMember] private TileBag bag;
    /// <summary>
    /// Getter/Setter boolean if game is running
    /// </summary>
    [DataMember]
    public bool GameRunning { get; set; }
    /// <summary>
    /// Getter/Setter boolean if player is swapping
    /// </summary>
    public bool PlayerSwapping { get; set; }
    /// <summary>
    /// Getter board.
    /// </summary>
    public Board Board => board;
    /// <summary>
    /// Getter of a read only collection of a playerList.
    /// </summary>
    public ReadOnlyCollection<Player> PlayerList => players.AsReadOnly();

    /// <summary>
    /// Getter read only collection of the score board.
    /// </summary>
    public ReadOnlyDictionary<string, int> ScoreBoard => scoreBoard.AsReadOnly();

    /// <summary>
    /// Getter of an observable read only collection of a score board.
    /// </summary>
    public ReadOnlyObservableCollection<KeyValuePair<string, int>> ObservableScoreBoard 
        => new ReadOnlyObservableCollection<KeyValuePair<string, int>>(observableScoreBoard);


    public ReadOnlyCollection<Cell> CellsUsed => cellUsed.AsReadOnly();
    public event EventHandler<AddPlayerNotifiedEventArgs> PlayerAddNotified;
    protected virtual void OnPlayerNotified(AddPlayerNotifiedEventArgs args)
    {
        PlayerAddNotified?.Invoke(this, args);
    }
    public event EventHandler<NextPlayerNotifiedEventArgs> NextPlayerNotified;

    protected virtual void OnNextPlayer(NextPlayerNotifiedEventArgs args)
    {
        NextPlayerNotified?.Invoke(this, args);
    }
    public event EventHandler<PlaceTileNotifiedEventArgs> PlaceTileNotified;

    protected virtual void OnPlaceTile(PlaceTileNotifiedEventArgs args)
    {
        PlaceTileNotified?.Invoke(this, args);
    }
    public event EventHandler<EndOfGameNotifiedEventArgs> EndOfGameNotified;

    protected virtual void OnEndOfGame(EndOfGameNotifiedEventArgs args)
    {
        EndOfGameNotified?.Invoke(this, args);
    }
    public event EventHandler<SwapTilesNotifiedEventArgs> SwapTilesNotified;

    /// <summary> evente in case that a property changed on scoreboard </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary> create event in case that a property changed on scoreboard </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    /// <summary> create event if player want's to swap tiles </summary>
    /// <param name="args"> information of issue or not</param>
    protected virtual void OnSwapTiles(SwapTilesNotifiedEventArgs args)
    {
        SwapTilesNotified?.Invoke(this, args);
    }
    /// <summary>
    /// Method that manage the addition of players.
    /// </summary>
    /// <param name="playersTag"> string list of player.</param>
    public bool AddPlayerInGame(List<string> playersTag)
    {
        if (GameRunning)
        {
            OnPlayerNotified(
            new AddPlayerNotifiedEventArgs("ERROR : The game is running."));
            return false;
        }

        // Walks backwards so RemoveAt does not shift entries still to be visited. This edits the
        // caller's list.
        for (int i = playersTag.Count - 1; i >= 0; i--)
        {
            if (string.IsNullOrWhiteSpace(playersTag[i]))
            {
                playersTag.RemoveAt(i);
            }
        }
    
        // Once blanks are dropped there must be 2 to 4 names. On failure the caller's list is
        // emptied.
        if (playersTag.Count <= 1 || playersTag.Count > 4)
        {
            playersTag.Clear();
            OnPlayerNotified(
            new AddPlayerNotifiedEventArgs("ERROR : It takes a minimum of 2 players and a maximum" +
            " of 4 players to start a game."));
            return false;
        }

        // Stops at the first duplicate found from the end. That entry is removed from the caller's
        // list and no player is added at all.
        for (int i = playersTag.Count - 1; i >= 0; i--)
        {
            if (!CheckPlayerTag(playersTag, i))
            {
                playersTag.RemoveAt(i);
                return false;
            }
        }

        // Players are appended to any already registered, each starting with a zero score.
        foreach (string name in playersTag)
        {
            Player p = CreatePlayer(name);
            players.Add(p);
            SetScoreBoard(p.NameTag, 0);
        }
        OnPlayerNotified(
            new AddPlayerNotifiedEventArgs("Players were correctly added."));
        return true;
    }
    /// <summary>
    /// Check if the player tag is not already set or is null.
    /// </summary>
    /// <param name="playersTag"> player tag.</param>
    /// <param name="pos"> int to get position of tag in list.</param>
    public bool CheckPlayerTag(List<string> playersTag, int pos)
    {
        if (string.IsNullOrWhiteSpace(playersTag[pos]))
        {
            OnPlayerNotified(
            new AddPlayerNotifiedEventArgs("ERROR with "+(pos+1).ToString()+" entry : The name is null or white space."));
            return false;
        }

        // The comparison is exact and case-sensitive, so names differing only by case are both
        // accepted.
        for (int i = 0; i < playersTag.Count; i++)
        {
            if (i != pos && playersTag[i] == playersTag[pos])
            {
                OnPlayerNotified(
                new AddPlayerNotifiedEventArgs("ERROR with "+(pos+1).ToString()+" entry : Name alreay taken"));
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Create player.
    /// </summary>
    /// <param name="playerTag"> player tag.</param>
    public Player CreatePlayer(string playerTag)
    {
        return new Player(playerTag);
    }
    /// <summary>
    /// Method that returns the board.
    /// </summary>
    public Board GetBoard()
    {
        return board;
    }
    /// <summary>
    /// Method that returns tilebag
    /// </summary>
    public TileBag GetTileBag()
    {
        return this.bag;
    }
    /// <summary>
    /// Create Board.
    /// </summary>
    public Board CreateBoard()
    {
        board = new Board(17, 14);
        return board;
    }
    /// <summary>
    /// Create TileBag.
    /// </summary>
    /// <param name="nbSet"> number of set of tiles.</param>
    public TileBag CreateTileBag(int nbSet)
    {
        bag = new TileBag(nbSet);
        return bag;
    }
    /// <summary>
    /// Method that starts the game.
    /// </summary>
    public void StartGame()
    {
        // Needs 2 to 4 registered players. Otherwise nothing changes and GameRunning stays false.
        if (players.Count < 2 || players.Count >= 5) return;
        board = CreateBoard();
        // Three sets of tiles. The new board and bag replace any from an earlier game.
        bag = CreateTileBag(3);
        GameRunning = true;
    }
    /// <summary>
    /// Method that adds a used cell.
    /// </summary>
    /// <param name="c"> cell.</param>
    public void AddCellUsed(Cell? c) 
    {
        if (c != null) cellUsed.Add(c);
    }
    /// <summary>
    /// Method that empty the used cell list.
    /// </summary>
    public void EmptyCellUsed()
    {
        cellUsed.Clear();
    }
    /// <summary>
    /// Getter player that is playing
    /// </summary>
    public Player GetPlayingPlayer()
    {
        // Throws when no player has IsPlaying set.
        if(GetPlayingPlayerPosition() == -1)
            throw new ArgumentException("No player currently playing !");
        return players[GetPlayingPlayerPosition()];
    }
    /// <summary>
    /// Getter position of player that is playing
    /// </summary>
    public int GetPlayingPlayerPosition()
    {
        // If several players are flagged, the first in list order wins.
        for(int i = 0; i < players.Count; i++)
        {
            if(players[i].IsPlaying)
                return i;
        }
        return -1;
    }
    public Tile TileOfPlayerWithPos(int postile)
    {
        // With no playing player the position is -1 and the list indexer throws.
        return players[GetPlayingPlayerPosition()].Tiles[postile];
    }
    /// <summary>
    /// Method that distribute the tiles to players.
    /// </summary>
    public void GiveTilesToPlayers()
    {
        foreach (Player player in players)
        {
            // Tops each hand up to six tiles.
            for(int j = 0; j < 6; j++)
            {
                if (bag != null && player.Tiles.Count < 6)
                {
                    // The bag must not be empty here, since GetInt32 with an empty range throws.
                    int random = System.Security.Cryptography.RandomNumberGenerator.GetInt32(0, bag.TilesBag.Count);
                    // The same random index is read again before removal, so the tile given and
                    // the tile removed are the same one.
                    player.AddTileToPlayer(bag.TilesBag[random]);
                    bag.RemoveTileInBag(bag.TilesBag[random]);
                }
            }
        }
    }
    /// <summary>
    /// Method that set first player.
    /// </summary>
    public string SetFirstPlayer(ReadOnlyCollection<Player> playingPlayers)
    {
        if(!GameRunning)
            throw new ArgumentException("Game is not running");    
        Player? playerWithMoreTile = null;
        int maxTiles = 0;
        foreach(Player currentplayer in players)
        {
            // Every hand must hold at least one tile, since Max throws on an empty sequence.
            int tilesCountByColor = currentplayer.Tiles
                .GroupBy(t => t.GetColor)
                .Select(g => g.Count())
                .Max();
            int tilesCountByShape = currentplayer.Tiles
                .GroupBy(t => t.GetShape)
                .Select(g => g.Count())
                .Max();

            // Uses the biggest group sharing one color or one shape. For example, three red tiles
            // and two squares give 3.
            int tilesCountMax = Math.Max(tilesCountByColor, tilesCountByShape);
            // The strict comparison keeps the earlier player on a tie.
            if (tilesCountMax > maxTiles)
            {
                maxTiles = tilesCountMax;
                playerWithMoreTile = currentplayer;
            }
        }
        playerWithMoreTile.IsPlaying = true;
        OnNextPlayer(new NextPlayerNotifiedEventArgs(playerWithMoreTile));
        return playerWithMoreTile.NameTag;
    }
    /// <summary>
    /// Method that sets next player.
    /// </summary>
    public string SetNextPlayer()
    {
        int playingPlayerPosition = GetPlayingPlayerPosition();
        // With nobody playing yet, the opening player is chosen instead.
        if(playingPlayerPosition == -1)
            return SetFirstPlayer(PlayerList);
        players[playingPlayerPosition].IsPlaying = false;
        // Wraps to the first player after the last. For example, position 2 of 3 moves to 0.
        players[(playingPlayerPosition+1)%players.Count].IsPlaying = true;
        OnNextPlayer(new NextPlayerNotifiedEventArgs(players[(playingPlayerPosition+1)%players.Count]));
        return players[GetPlayingPlayerPosition()].NameTag;
    }

    /// <summary>
    /// Method that put a tile in a cell while checking IsMoveCorrect.
    /// </summary>
    /// <param name="player"> player.</param>
    /// <param name="tile"> tile.</param>
    /// <param name="x"> int x.</param>
    /// <param name="y"> int y.</param>
    public bool PlaceTile(Player player, Tile tile, int x, int y)
    {
        if(PlayerSwapping)
        {
            OnPlaceTile(new PlaceTileNotifiedEventArgs
                            (tile, "you are swapping, you can't place tile !"));
            return false;
        }
        // Ownership is checked by reference, so an equal tile from another hand or from the bag is
        // refused.
        if (!TileInbag(player, tile))
        {
            OnPlaceTile(new PlaceTileNotifiedEventArgs(tile, "you can't play"));
            return false;
        }
        // IsMoveCorrect raises its own PlaceTileNotified with the reason.
        if (!IsMoveCorrect(tile, x, y, board)) return false;
        if(board.AddTileInCell(x, y, tile)) 
        {
            // Recorded before the tile leaves the hand, so later placements this turn are checked
            // against it.
            AddCellUsed(board.GetCell(x, y));
            return player.RemoveTileToPlayer(tile);
        }
        return false;
    }
    /// <summary>
    /// Method that checks if tile is available in player's bag.
    /// </summary>
    /// <param name="player"> player.</param>
    /// <param name="tile"> tile.</param>
    private static bool TileInbag(Player player, Tile tile)
    {
        return player.Tiles.Any(t => ReferenceEquals(t, tile));
    }
    /// <summary>
    /// Method that draws tiles.
    /// </summary>
    /// <param name="player"> player.</param>
    public bool DrawTiles(Player player)
    {
        // Refills to six tiles. If the bag runs out midway, tiles already drawn stay in the hand
        // and false is returned.
        while (player.Tiles.Count < 6)
        {
            if(bag.TilesBag.Count == 0) return false;
            int random = System.Security.Cryptography.RandomNumberGenerator.GetInt32(0, bag.TilesBag.Count);
            player.AddTileToPlayer(bag.TilesBag[random]);
            bag.RemoveTileInBag(bag.TilesBag[random]);
        }
        return true;
    }
    /// <summary>
    /// Method that swaps tiles.
    /// </summary>
    /// <param name="player"> player.</param>
    public bool SwapTiles(Player player, List<Tile> tilesToSwap)
    {
        // Each refusal returns the tiles to the playing player's hand through ReSwap, so they must
        // already have been taken out of it. Swapping is refused once a tile was placed this turn.
        if(cellUsed.Count != 0)
        {
            OnSwapTiles(new("You can't swap tiles after placing some !"));
            ReSwap(tilesToSwap);
            return false;
        }
        if(tilesToSwap.Count == 0)
        {
            OnSwapTiles(new("You must select at least one tile to swap !"));
            ReSwap(tilesToSwap);
            return false;
        }
        // With the swapped tiles out of the hand, DrawTiles draws as many as were removed, so the
        // bag must hold at least that many.
        if(this.bag.TilesBag.Count < tilesToSwap.Count)
        {
            OnSwapTiles(new("Not enough tiles in the bag to swap !"));
            ReSwap(tilesToSwap);
            return false;
        }
        // Drawing happens before the old tiles go back, so the player cannot draw back the tiles
        // just swapped out.
        if(!DrawTiles(player)) return false;
        foreach (Tile tile in tilesToSwap)
        {
            bag.AddTileInBag(tile);
        }
        return true;
    }
    private void ReSwap(List<Tile> tilesToSwap)
    {
        foreach (Tile tile in tilesToSwap)
        {
            players[GetPlayingPlayerPosition()].AddTileToPlayer(tile);
        }
    }

    
    /// <summary>
    /// Walks up to six cells from (x, y) in direction (dx, dy). previousTilesFound becomes true
    /// when no tile has been placed this turn, or when the walk meets a tile placed this turn.
    /// </summary>
    public bool CheckExtendedSurroundingCells(ref bool previousTilesFound,
    Tile tile, int x, int y, int dx, int dy, Board b)
    {
        for (int i = 1; i < 7; i++)
        {
            Cell? cell = b.GetCell(x + i * dx, y + i * dy);
            if (cellUsed.Count == 0) previousTilesFound = true;
            if(cellUsed.Contains(cell)) previousTilesFound = true;
            
            // The first empty or off-board cell ends the line.
            if (cell?.Tile == null) break;
            if (cell.Tile.GetColor != tile.GetColor && cell.Tile.GetShape != tile.GetShape)
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs
                            (tile, " : Color / Shape does not match"+
                            " with the surrounding tiles !"));
                return false;
            }
            if (cell.Tile.GetColor == tile.GetColor
             && cell.Tile.GetShape == tile.GetShape)
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs
                            (tile, " : Tile already placed on the same line / column !"));
                return false;
            }
            // Six tiles already in this direction means the new tile would make a seventh.
            if(i == 6)
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs
                            (tile, " : Row/Column already are 6 tiles long !"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Keeps all tiles of one turn on one row or column. With one earlier tile the new one must
    /// share its x or y. With two or more, the first two fix the axis: (2,3) and (2,4) require x =
    /// 2.
    /// </summary>
    public bool CheckTilesInLine(List<Cell> cells, Board b, int x, int y)
    {
        if(cells.Count == 0) return true;
        int cellsX = cells[0].GetX;
        int cellsY = cells[0].GetY;

        if (cells.Count < 2 && (cellsX == x || cellsY == y)) return true;
        if(cellsX != x && cellsY != y) return false;
        int cellsX1 = cells[1].GetX;
        int cellsY1 = cells[1].GetY;
        if(cellsX == cellsX1) return x == cellsX;
        return (cellsY == cellsY1 && y == cellsY);

    }
    /// <summary>
    /// Method that check if tile is to be duplicated
    /// </summary>
    /// <param name="t1"> tile.</param>
    /// <param name="nbTiles"> number of tiles.</param>
    /// <param name="checkdoubles"> check for duplicates.</param>
    public static bool CheckTileInCompletedLines(Tile? t1, ref int nbTiles, ref List<Tile> checkdoubles)
    {
        // Counts a present tile and fails when an equal one (CompareTo of 0) is already listed. A
        // null tile is a gap and passes.
        if(t1 != null)
        {
            nbTiles++;
            if(checkdoubles.Any(t => t.CompareTo(t1) == 0)) return false;
            checkdoubles.Add(t1);
        }
        return true;
    }
    /// <summary>
    /// Method that check if there are any issues in the completion of lines.
    /// </summary>
    /// <param name="x"> int x.</param>
    /// <param name="y"> int y.</param>
    /// <param name="dx"> int dx.</param>
    /// <param name="dy"> int dy.</param>
    /// <param name="b"> board.</param>
    /// <param name="checkdoubles"> list of tile that are to duplicate</param>
    public static bool CheckWrongCompletedLines(int x, int y, int dx, int dy,
    Board b, ref List<Tile> checkdoubles)
    {
        // Starts at 1 for the tile being placed and scans both ways at once; each side stops at
        // its own first empty cell. For example, two tiles to the left and three to the right
        // give 6, which is still allowed.
        int nbTiles = 1;
        bool ended = false, ended1 = false;
        for (int i = 1; i < 7; i++)
        {
            Cell? cell = b.GetCell(x + i * dx, y + i * dy);
            Cell? cell1 = b.GetCell(x - i * dx, y - i * dy);
            ended |= cell?.Tile == null;
            ended1 |= cell1?.Tile == null;
            if (ended && ended1) break;
            if(!ended && !CheckTileInCompletedLines(cell?.Tile, ref nbTiles, ref checkdoubles)) return false;
            if(!ended1 && !CheckTileInCompletedLines(cell1?.Tile, ref nbTiles, ref checkdoubles)) return false;
        }
        return (nbTiles <= 6);

    }
    /// <summary>
    /// Method that check if the move is correct.
    /// </summary>
    /// <param name="t"> tile.</param>
    /// <param name="x"> int x.</param>
    /// <param name="y"> int y.</param>
    /// <param name="b"> board.</param>
    public bool IsMoveCorrect(Tile t, int x, int y, Board b)
    {
        // On an empty board any tile and position are accepted, so the first tile needs no
        // neighbour.
        if(!b.HasOccupiedCase()) return true;
        // x and y must name a board cell, since the result is used without a null check.
        Cell cell = b.GetCell(x, y);
        if (cell.Tile != null)
        {
            OnPlaceTile(new PlaceTileNotifiedEventArgs(t, " : Cell already used !"));
            return false;
        }
        List<Cell?> surroundingCells =
        [
            b.GetCell(x + 1, y),
            b.GetCell(x - 1, y),
            b.GetCell(x, y + 1),
            b.GetCell(x, y - 1)
        ];
        if (surroundingCells.All(cell => cell?.Tile == null))
        {
            OnPlaceTile(new PlaceTileNotifiedEventArgs(t,
                        " : You can't place a tile that isn't adjacent to another one !"));
            return false;
        }
        return IsTilePlacementCorrect(t, x, y, b, surroundingCells);

    }

    /// <summary>
    /// Each occupied neighbour must share color or shape but not both. Its line must stay valid
    /// beyond it, and tiles may not repeat within that line.
    /// </summary>
    public bool IsTilePlacementCorrect(Tile t, int x, int y, Board b, List<Cell?> surroundingCells)
    {
        bool previousTilesFound = false;
        foreach (Cell? cell in surroundingCells)
        {
            if (cell?.Tile == null) continue;
            // Each neighbour's line gets its own list.
            List<Tile> checkDoubles = [];
            if (cell.Tile.GetColor != t.GetColor && cell.Tile.GetShape != t.GetShape)
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs(t, " : Colors / Shapes do not match"+
                            " with the surrounding tiles !"));
                return false;
            }
            if (cell.Tile.GetColor == t.GetColor && cell.Tile.GetShape == t.GetShape)
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs(t, " is already placed on the same line / column !"));
                return false;
            }

            int dx = cell.GetX - x;
            int dy = cell.GetY - y;
            if(!CheckExtendedSurroundingCells(ref previousTilesFound,
                                                t, x, y, dx, dy, b)) return false;

            if(!CheckWrongCompletedLines(x, y, dx, dy, b, ref checkDoubles))
            {
                OnPlaceTile(new PlaceTileNotifiedEventArgs(t, " : You can't complete this line !"+
                            " (More than 6 tiles / same tiles on the line)"));
                return false;
            }
        }
        // Runs after the neighbour checks, so line errors are reported first.
        if(!CheckTilesInLine(cellUsed, b, x, y))
        {
            OnPlaceTile(new PlaceTileNotifiedEventArgs(t, "isn't on the same line as the ones previously placed !"));
            return false;
        }
        // Without a link to this turn's tiles, the placement fails even if it is otherwise valid.
        if(previousTilesFound) return true;
        OnPlaceTile(new PlaceTileNotifiedEventArgs(t, " : You must place your tile"+
                        " next / on the same line as the ones previously placed !"));
        return false;
    }

    /// <summary>
    /// Method that returns player's score.
    /// </summary>
    /// <param name="player"> player.</param>
    /// <param name="cellsPlayed"> cells.</param>
    /// <param name="b"> Board.</param>
    public int GetPlayerScore(Player player, ReadOnlyCollection<Cell> cellsPlayed, Board b)
    {
        if(cellsPlayed.Count == 0) return 0;
        // One point per tile played.
        int score = cellsPlayed.Count;
        int nbCellsInLine = cellsPlayed.Count;
        // Set back to 1, for the played tile itself, at each played cell, so each perpendicular
        // line is counted on its own.
        int nbCellsInPerpLine = 1;
        List<Cell> checkedCells = [];
        // Marks with -1 the axis the played tiles vary along. Cells (3,5) and (4,5) give (-1, 5),
        // cells (3,5) and (3,6) give (3, -1), and a single tile takes its row as the line when it
        // touches a tile there, else its column.
        int cellsX = cellsPlayed[0].GetX;
        int cellsY = cellsPlayed[0].GetY;
        if (cellsPlayed.Count > 1) {
            foreach (var cell in cellsPlayed)
            {
                if (cellsX != cell.GetX && cellsX != -1) cellsX = -1;
                else if (cellsY != cell.GetY && cellsY != -1) cellsY = -1;
            }
        }
        else if (b.GetCell(cellsX - 1, cellsY)?.Tile != null || b.GetCell(cellsX + 1, cellsY)?.Tile != null) cellsX = -1;
        else cellsY = -1;

        score += cellsPlayed.Sum
        (
            cell => CalculateAdjacentScore(cell, b, cellsPlayed,
                                            new Tuple<int, int>(cellsX,cellsY), ref nbCellsInLine,
                                            ref nbCellsInPerpLine, ref checkedCells)
        );
        // Completing six tiles in the main line earns six bonus points.
        if (nbCellsInLine == 6)
            score += 6;
        // The first score for a name is inserted, and later ones are added to the running total.
        if (!scoreBoard.TryAdd(player.NameTag, score))
        {
            scoreBoard.TryGetValue(player.NameTag, out int currentScore);
            SetScoreBoard(player.NameTag, score + currentScore);
        }
        return score;
    }

    /// <summary>
    /// Adds the tiles reached from each occupied neighbour of one played cell. Neighbours played
    /// this turn or already counted are skipped, so no tile scores twice. A perpendicular line
    /// completed to six earns six bonus points.
    /// </summary>
    public int CalculateAdjacentScore(Cell cell, Board b,
    ReadOnlyCollection<Cell> cellsPlayed, Tuple<int, int> orientation,
    ref int nbCellsInLine, ref int nbCellsInPerpLine, ref List<Cell> checkedCells)
    {
        int toAdd = 0;
        nbCellsInPerpLine = 1;
        Cell?[] adjacentCells =
        [
            b.GetCell(cell.GetX + 1, cell.GetY),
            b.GetCell(cell.GetX - 1, cell.GetY),
            b.GetCell(cell.GetX, cell.GetY + 1),
            b.GetCell(cell.GetX, cell.GetY - 1)
        ];

        foreach (var adjCell in adjacentCells)
        {
            if (adjCell?.Tile == null || cellsPlayed.Contains(adjCell) || checkedCells.Contains(adjCell)) continue;
            int dx = adjCell.GetX - cell.GetX;
            int dy = adjCell.GetY - cell.GetY;
            toAdd += CalculateLineScore(cellsPlayed, cell,
                                            new(dx, dy), orientation,
                                            ref nbCellsInLine, ref nbCellsInPerpLine,ref checkedCells);
            checkedCells.Add(adjCell);

        }
        if (nbCellsInPerpLine == 6) toAdd += 6;
        return toAdd;
    }

    /// <summary>
    /// Walks at most five cells from cell in direction, scoring one point per tile not played this
    /// turn and not yet counted. Steps along the axis of play extend nbCellsInLine, and other steps
    /// extend nbCellsInPerpLine.
    /// </summary>
    public int CalculateLineScore(ReadOnlyCollection<Cell> cellsPlayed, Cell cell, Tuple<int, int> direction,
    Tuple<int, int> orientation, ref int nbCellsInLine, ref int nbCellsInPerpLine, ref List<Cell> checkedCells)
    {
        int lineScore = 0;
        // The played tile counts once in its perpendicular line, on the first side walked.
        bool firstPerpSide = nbCellsInPerpLine == 1;

        for (int i = 1;  i < 6; i++)
        {
            Cell? checkCell = board.GetCell(cell.GetX + i * direction.Item1, cell.GetY + i * direction.Item2);
            if (checkCell?.Tile == null || cellsPlayed.Contains(checkCell) || checkedCells.Contains(checkCell))
                break;
            if((direction.Item1 != 0 && orientation.Item1 == -1)
            || (direction.Item2 != 0 && orientation.Item2 == -1))
                nbCellsInLine++;
            if((direction.Item1 != 0 && orientation.Item1 != -1)
            ||(direction.Item2 != 0 && orientation.Item2 != -1))
                nbCellsInPerpLine++;
            checkedCells.Add(checkCell);
            lineScore++;
        }
        if (firstPerpSide && ShouldIncreaseScore(direction, orientation))
            lineScore++;
        return lineScore;
    }

    /// <summary>
    /// True when walking across the line of play, for example up from a row play: orientation (-1,
    /// 5) with direction (0, -1). The played tile then earns one extra point for belonging to that
    /// perpendicular line. A row (3,5),(4,5) with a tile at (3,4) scores 2 + 1 + 1 = 4. A single
    /// tile in a row and a column gets it from the column.
    /// </summary>
    public static bool ShouldIncreaseScore(Tuple<int, int> direction, Tuple<int, int> orientation)
    {
        return ((direction.Item1 == 0 && orientation.Item1 == -1 && orientation.Item2 != -1)
            || (direction.Item2 == 0 && orientation.Item2 == -1 && orientation.Item1 != -1));
    }

    /// <summary>
    /// Method that checks if bank has 12 tiles or less.
    /// </summary>
    public List<int> CheckTilesBag()
    {
        List<int> playerTilesBagPos = [];
        // Returns an empty list while the bag holds more than 12 tiles. Otherwise it returns the
        // positions of players with tiles left.
        if (bag.TilesBag.Count > 12) return playerTilesBagPos;
        for(int i = 0; i < players.Count; i++)
        {
            if (players[i].Tiles.Count != 0) playerTilesBagPos.Add(i);
        }
        return playerTilesBagPos;
    }
    /// <summary>
    /// Method that checks if all the possibilities of moves are false.
    /// </summary>
    /// <param name="playerTilesBagPos"> list of players tiles bag pos.</param>
    public bool CheckPlacementPossibilities(List<int> playerTilesBagPos)
    {
        // Tries every tile on every cell, and the answer depends on the cells used this turn. Each
        // failed try raises PlaceTileNotified through IsMoveCorrect.
        foreach (int player in playerTilesBagPos)
        {
            foreach(Tile tile in players[player].Tiles)
            {
                for (int i = 0; i < board.ReadCells.Count; i++)
                {
                    int x = board.ReadCells[i].GetX;
                    int y = board.ReadCells[i].GetY;
                    if(IsMoveCorrect(tile, x, y, board)) return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Method that checks if game is over.
    /// </summary>
    /// <param name="player"> player.</param>
    public bool CheckGameOver(Player player)
    {
        List<int> playerTilesBagPos = CheckTilesBag();
        // The game is over when the bag is low and no listed player can move, or when the bag is
        // empty and the playing player's hand is empty.
        if((playerTilesBagPos.Count != 0 && !CheckPlacementPossibilities(playerTilesBagPos))
        || (bag.TilesBag.Count == 0 && players[GetPlayingPlayerPosition()].Tiles.Count == 0 ))
        {
            // Handlers run before GameRunning is cleared and before the six-point bonus is added
            // for the given player.
            OnEndOfGame(new EndOfGameNotifiedEventArgs(player));
            GameRunning = false;
            scoreBoard.TryGetValue(player.NameTag, out int currentscore);
            SetScoreBoard(player.NameTag, 6 + currentscore);
            return true;
        }
        return false;
    }
    public void ClearGame()
    {
        players.Clear();
        scoreBoard.Clear();
        cellUsed.Clear();
        observableScoreBoard.Clear();
        // The bag is null afterwards, so methods using it need StartGame or CreateTileBag first.
        bag = null;
        board = CreateBoard();
        GameRunning = false;
    }


    public void SetScoreBoard(string name, int score)
    {
        // Every change rebuilds the observable copy and raises PropertyChanged for
        // ObservableScoreBoard, so bound views refresh the whole list.
        if (!scoreBoard.TryAdd(name, score)) scoreBoard[name] = score;
        observableScoreBoard.Clear();
        foreach (KeyValuePair<string, int> key in scoreBoard)
        {
            observableScoreBoard.Add(key);
        }
        OnPropertyChanged(nameof(ObservableScoreBoard));
    }
}
