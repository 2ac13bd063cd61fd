using System.Text.Json;
using System.Text.Json.Serialization;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SequenceEngine
{
  /// <summary>
  /// The whole object except eval and the event handlers is written to JSON by SaveState and read
  /// back by RestoreGame, so every public property is part of the saved file.
  /// </summary>
  public class Game
  {
    public event TriggerPlayCardEventHandler TriggerPlayCard;
    public event EventHandler ShowGameBoard;
    public event EventHandler PlaySequenceSound;

    public delegate void TriggerPlayCardEventHandler(object sender, TriggerPlayCardEventArgs e);

    public string GameToken { get; set; }
    public Player Player1 { get; set; }
    public string Player1Name { get; set; }
    public Card Player1CardPlayed { get; set; }
    public int Player1Wins { get; set; }
    public Player Player2 { get; set; }
    public string Player2Name { get; set; }
    public Card Player2CardPlayed { get; set; }
    public int Player2Wins { get; set; }

    /// <summary>
    /// State 0 = new game is being started. Player 0 or 1 can start.
    /// Player = 1 or 2 confirmed. 
    /// Player 1 or 2 accepts, declines, or initiates a new game. If accepted, the other player starts.
    /// So, the game state file is pulled by player, and acted on.
    /// </summary>
    public int State { get; set; }
    public int WhoseMoveIsIt { get; set; }
    public bool ShowHints { get; set; }
    public bool SignalSequence { get; set; }
    public Board Board { get; set; } = new Board();
    public Deck Deck { get; set; } = new Deck();
    [JsonIgnore]
    public Evaluator eval { get; set; }
    /// <summary>
    /// When restoring, System.Text.Json binds these parameters to GameToken and ShowHints by name,
    /// so the parameter names must stay in step with those properties.
    /// </summary>
    public Game(string gameToken, bool showHints)
    {
      this.GameToken = gameToken;
      this.ShowHints = showHints;
      Player1 = new Player(showHints);
      Player2 = new Player(showHints);
    }
    /// <summary>
    /// Deals both hands, gives each player a token color and lets player 1 move first.
    /// </summary>
    public void StartPlay()
    {
      Player1.Hand = Deck.Deal7();
      Player1.TokenColor = Card.TokenColor_Enum.Green;
      // Each dealt card carries its owner's colour; FreezeFullVector and ResultsInSequence read
      // the colour from the card, not from the player.
      foreach (var card in Player1.Hand)
      {
        card.TokenColor = Card.TokenColor_Enum.Green;
      }
      Player2.Hand = Deck.Deal7();
      Player2.TokenColor = Card.TokenColor_Enum.Blue;
      foreach (var card in Player2.Hand)
      {
        card.TokenColor = Card.TokenColor_Enum.Blue;
      }
      WhoseMoveIsIt = 1;
    }

    /// <summary>
    /// This must run for the player before PlayCard, which plays whatever player.BestCard holds.
    /// Each call replaces eval.
    /// </summary>
    public void EvaluatePlayHand(Player player, Player opponent)
    {
      eval = new Evaluator(this.Board, player, opponent);
      eval.Score();
    }
    /// <summary>
    /// Play the active card. Draw from the deck
    /// </summary>
    public bool PlayCard(Player player, out string playerAdvice)
    {
      playerAdvice = string.Empty;
      // A swap changes the hand, so the hand is scored again against the right opponent. The loop
      // ends when no card with both squares covered is left.
      while (SwapOutCoveredCard(player))
      {
        if (player == Player1)
        {
          this.EvaluatePlayHand(player, Player2);
        }
        else
        {
          this.EvaluatePlayHand(player, Player1);
        }
      }
      // Raised before the board changes, with the live BestCard.
      if (TriggerPlayCard != null)
      {
        TriggerPlayCard(this, new TriggerPlayCardEventArgs(player.BestCard));
      }
      if (player == Player1)
      {
        // The played card and the advice are recorded before Board.PlayCard and Draw run.
        this.Player1CardPlayed = player.BestCard.Clone();
        if (Player1CardPlayed.Match(Player1.RecommendedBestCard))
        {
          playerAdvice = Player1CardPlayed.ToString(true) + " Sweet!";
        }
        else
        {
          playerAdvice = Player1.RecommendedBestCard.ToString(true) + " might have been better.";
        }
      }
      else
      {
        this.Player2CardPlayed = player.BestCard.Clone();
        if (Player2CardPlayed.Match(Player2.RecommendedBestCard))
        {
          playerAdvice = Player2CardPlayed.ToString(true) + " Sweet!";
        }
        else
        {
          playerAdvice = Player2.RecommendedBestCard.ToString(true) + " might have been better.";
        }
      }
      // This is what PlayCard returns, unless a second sequence below forces it to true.
      bool moveAgain = this.Board.PlayCard(player.BestCard, player);

      // Replaces the played card from the deck, so the deck shrinks by one per card played.
      player.Draw(this.Deck.Deal());
      // Scanned only after Board.PlayCard, so the new token is already on the board. BestCard
      // supplies the colour and the square just played.
      bool frozen = AppendFrozen(player.BestCard);
      if (ShowGameBoard != null)
      {
        ShowGameBoard(this, null);
      }
      if (frozen)
      {
        player.SequenceCount++;
        this.SignalSequence = true;
        // The first sequence is only counted; the second makes PlayCard return true.
        if (player.SequenceCount > 1)
        {
          moveAgain = true;
        }
        if (PlaySequenceSound != null)
        {
          PlaySequenceSound(this, null);
        }
      }
      // Once either tally has reached 4, both restart at 0 on the next card played.
      if ((Player1Wins >= 4) || (Player2Wins >= 4))
      {
        Player2Wins = Player1Wins = 0;     // Also sets public current game count to 0
      }
      return moveAgain;
    }
    /// <summary>
    /// Checks every row, column and diagonal of the board for new sequences.
    /// </summary>
    /// <param name="bestCard"></param>
    /// <returns></returns>
    private bool AppendFrozen(Card bestCard)
    {
      bool wasFrozen = false;

      for (int col = 0; col < 10; col++)
      {
        List<Board_Square> bs = new List<Board_Square>();
        for (int row = 0; row < 10; row++)
        {
          bs.Add(this.Board.BoardSquare[row, col]);
        }
        // Because of ||, once a vector returns true no later vector is scanned in this pass, so at
        // most one new sequence is counted per card played.
        wasFrozen = wasFrozen || FreezeFullVector(bs, bestCard);

      }


      for (int row = 0; row < 10; row++)
      {
        List<Board_Square> bs = new List<Board_Square>();
        for (int col = 0; col < 10; col++)
        {
          bs.Add(this.Board.BoardSquare[row, col]);
        }
        wasFrozen = wasFrozen || FreezeFullVector(bs, bestCard);

      }

      // Down-right diagonals start from every square with row and column below 7. A start such as
      // (1,1) rescans the tail of the (0,0) diagonal; runs frozen on the first scan do not count
      // again.
      for (int startRow = 0; startRow < 7; startRow++)
      {
        for (int startCol = 0; startCol < 7; startCol++)
        {
          List<Board_Square> bs = new List<Board_Square>();
          for (int i = 0; (startRow + i) < 10 && (startCol + i) < 10; i++)
          {
            bs.Add(this.Board.BoardSquare[startRow + i, startCol + i]);
          }
          wasFrozen = wasFrozen || FreezeFullVector(bs, bestCard);
        }
      }

      // Down-left diagonals. The start (0,4) gives (0,4),(1,3),(2,2),(3,1),(4,0), the shortest one
      // that can hold five.
      for (int startRow = 0; startRow < 7; startRow++)
      {
        for (int startCol = 4; startCol < 10; startCol++)
        {
          List<Board_Square> bs = new List<Board_Square>();
          for (int i = 0; (startRow + i) < 10 && (startCol - i) >= 0; i++)
          {
            bs.Add(this.Board.BoardSquare[startRow + i, startCol - i]);
          }
          wasFrozen = wasFrozen || FreezeFullVector(bs, bestCard);
        }
      }

      return wasFrozen;
    }
    /// <summary>
    /// This takes a board full column, row or diagonal and marks the board squares frozen.
    /// It starts at the origin and analyzes the sequence of tokens, a token would recorded
    /// as the current run, breaking at the first break. This repeats for the balance of
    /// the board square vector.
    /// </summary>
    /// <param name="fullRowOrColumn"></param>
    private bool FreezeFullVector(List<Board_Square> fullRowOrColumn, Card bestCard)
    {
      List<Board_Square> currentRun = new List<Board_Square>();
      // The run colour starts as the played card's colour, so a corner at the start of a vector
      // joins that colour's run.
      Card.TokenColor_Enum color = bestCard.TokenColor;
      bool wasFrozen = false;
      foreach (Board_Square square in fullRowOrColumn)
      {
        if (square.TokenColor != Card.TokenColor_Enum.None || square.IsCorner) // There is a token on the square
        {
          // The square just played joins the run in the card's colour.
          if (bestCard.Match(square) && color == bestCard.TokenColor && bestCard.BoardCol == square.Col && bestCard.BoardRow == square.Row)
          {
            square.TokenColor = bestCard.TokenColor;
            currentRun.Add(square);
            color = square.TokenColor;
          }
          else if (square.TokenColor == color || square.IsCorner)
          {
            currentRun.Add(square);
          }
          else
          {
            // A token of the other colour closes the run and opens a new one in its own colour.
            // The first run that makes a new sequence ends the scan of this vector.
            wasFrozen = wasFrozen || ExtendFrozenVector(currentRun);
            if (wasFrozen) break;
            currentRun = new List<Board_Square>();
            currentRun.Add(square);
            color = square.TokenColor;
          }
        }
        else
        {
          // An empty square closes the run and leaves it empty.
          wasFrozen = wasFrozen || ExtendFrozenVector(currentRun);
          if (wasFrozen) break;
          currentRun = new List<Board_Square>();
          color = color == Card.TokenColor_Enum.Green ? Card.TokenColor_Enum.Blue : Card.TokenColor_Enum.Green;
        }
      }
      // The run still open at the end of the vector is checked here.
      if (currentRun.Count >= 5)
      {
        wasFrozen = wasFrozen || ExtendFrozenVector(currentRun);
      }
      return wasFrozen;
    }

    /// <summary>
    /// A run of five or more is frozen whole; a run of six freezes six squares. It counts as new
    /// only if at least four squares were unfrozen, so two sequences may share one square. Five
    /// with one already frozen gives 4 and true; with two frozen it gives 3 and false.
    /// </summary>
    private bool ExtendFrozenVector(List<Board_Square> longestSameColorVector)
    {
      bool vectorFrozen = longestSameColorVector.Count >= 5;
      bool enoughNotFrozenBefore = false;
      int notFrozenBeforeCount = 0;
      if (vectorFrozen)
      {
        // At least 4 squares of the run must not have been frozen before.
        foreach (Board_Square square in longestSameColorVector)
        {
          if (!square.IsFrozen)
          {
            notFrozenBeforeCount++;
          }
          // Squares are frozen even when the run does not count as new.
          square.IsFrozen = true;
        }
        enoughNotFrozenBefore = notFrozenBeforeCount >= 4;
      }
      return vectorFrozen && enoughNotFrozenBefore;
    }
    public int CardsCount()
    {
      return Deck.Cards.Count;
    }

    public bool CardInHand(Player player, int row, int col)
    {
      return Board.CardInHand(player, row, col);
    }
    /// <summary>
    /// All this is to overcome the complexity in the programming of the 2D array. This probably
    /// should't be a 2D array.
    /// </summary>
    /// <param name="state"></param>
    public void SaveState(int state)
    {
      // System.Text.Json cannot serialize a multidimensional array. The grid is therefore copied
      // row by row into nested lists, and RestoreBoardSquares turns those back into the array.
      this.Board.boardList = new List<List<Board_Square>>();
      for (int i = 0; i < Board.BoardSquare.GetLength(0); i++)
      {
        List<Board_Square> rowList = new List<Board_Square>();
        for (int j = 0; j < Board.BoardSquare.GetLength(1); j++)
        {
          rowList.Add(Board.BoardSquare[i, j]);
        }
        Board.boardList.Add(rowList);
      }

      // Set first so the state is written into the file.
      State = state;
      string jsonString = JsonSerializer.Serialize(this, new JsonSerializerOptions() { WriteIndented = true });
      // State 7 gives SequenceGame007.json. The folder is absolute, does not depend on the current
      // directory and must already exist. A file for the same state is overwritten.
      string filename = "C:\\Temp\\Sequences\\SequenceGame" + state.ToString("000") + ".json";
      File.WriteAllText(filename, jsonString);
    }
    /// <summary>
    /// Read the saved game state file for the given state and rebuild the BoardSquare property.
    /// </summary>
    public Game RestoreGame(int toState)
    {
      string filename = "C:\\Temp\\Sequences\\SequenceGame" + toState.ToString("000") + ".json";
      string jsonString = File.ReadAllText(filename);

      // A new Game is returned and this instance is left unchanged. The restored game has no event
      // handlers and no evaluator.
      Game newGame = JsonSerializer.Deserialize<Game>(jsonString);
      // The restored board cannot be used until BoardSquare is rebuilt from boardList.
      RestoreBoardSquares(newGame);

      return newGame;
    }

    public void RestoreBoardSquares(Game newGame)
    {
      // An empty boardList throws at boardList[0]. The array is always 10 by 10, so longer lists
      // would throw. The array and the lists hold the same square objects.
      int Rows = newGame.Board.boardList.Count;
      int Cols = newGame.Board.boardList[0].Count;
      newGame.Board.BoardSquare = new Board_Square[10, 10];

      for (int r = 0; r < Rows; r++)
      {
        for (int c = 0; c < Cols; c++)
        {
          newGame.Board.BoardSquare[r, c] = newGame.Board.boardList[r][c];
        }
      }
    }
    /// <summary>
    /// If both corners surrounding a card are covered, that card cannot be played, and must be swapped out.
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public bool SwapOutCoveredCard(Player player)
    {
      // Jacks are skipped, so a jack is never swapped out.
      foreach (var card in player.Hand)
      {
        if (card.Face != Card.CardType_Enum.OneEyedJack &&
          card.Face != Card.CardType_Enum.TwoEyedJack)
        {
          int tokenCountInCorners = this.Board.BoardSquareCoverCount(card);
          // Any other card has two squares and is dead only when both hold a token, of either
          // colour.
          if (tokenCountInCorners == 2)
          {
            player.RemoveCard(card);
            player.Draw(this.Deck.Deal());
            // Return after one swap, because changing the hand inside the foreach would invalidate
            // the enumerator. The caller loops until this returns false.
            return true;
          }
        }
      }

      return false;
    }

    public bool ResultsInSequence(Card card)
    {
      // Green cards are scored for Player1, all others for Player2. This replaces eval.
      eval = new Evaluator(this.Board,
      card.TokenColor == Card.TokenColor_Enum.Green ? Player1 : Player2,
      card.TokenColor == Card.TokenColor_Enum.Green ? Player2 : Player1);
      List<Board_Square> maximalBSVector = eval.MaximalVector(card, Board.Vector_Orientation.N_S);
      // BoardSquareCount returns only 0 or 5, so passing this check means a full window of five.
      if (this.BoardSquareCount(maximalBSVector, card) >= 4)
      {
        return true;
      }
      maximalBSVector = eval.MaximalVector(card, Board.Vector_Orientation.NW_SE);
      if (this.BoardSquareCount(maximalBSVector, card) >= 4)
      {
        return true;
      }
      maximalBSVector = eval.MaximalVector(card, Board.Vector_Orientation.W_E);
      if (this.BoardSquareCount(maximalBSVector, card) >= 4)
      {
        return true;
      }
      maximalBSVector = eval.MaximalVector(card, Board.Vector_Orientation.NE_SW);
      if (this.BoardSquareCount(maximalBSVector, card) >= 4)
      {
        return true;
      }
      return false;
    }

    private int BoardSquareCount(List<Board_Square> maximalBSList, Card card)
    {
      // Slides a window of five along the vector. A vector of 9 gives windows starting at 0 to 4;
      // a vector shorter than 5 gives 0.
      for (int i = 0; i <= maximalBSList.Count - 5; i++)
      {
        int bscount = 0;
        List<Board_Square> bs_subSet = new List<Board_Square>();
        for (int j = i; j < (i + 5); j++)
        {
          bs_subSet.Add(maximalBSList[j]);
        }
        Card unplacedCard = card.Clone(); // forces the counting of a 1eyed jack if needed
        int frozenSquares = 0;
        foreach (Board_Square item in bs_subSet)
        {
          frozenSquares += item.IsFrozen ? 1 : 0;
          int countSquare = (item.TokenColor == card.TokenColor || item.IsCorner) ? 1 : 0;
          bscount += countSquare;
          if (unplacedCard != null && countSquare == 0) // only relevant when player cannot play
          {
            // The card fills one gap per window: a two-eyed jack at its chosen square, any other
            // card at a square of its own face and suit.
            if((unplacedCard.Face == Card.CardType_Enum.TwoEyedJack && unplacedCard.BoardCol == item.Col && unplacedCard.BoardRow == item.Row) ||
              (item.Face == unplacedCard.Face && item.Suit == unplacedCard.Suit))
            {
              bscount++;
              unplacedCard = null;
            }
            
          }
        }
        // A window may reuse at most one frozen square, which matches the four-new rule in
        // ExtendFrozenVector.
        if (bscount == 5 && frozenSquares < 2)
        {
          return 5;
        }
      }
      return 0;
    }
    /// <summary>
    /// When count goes above 4, reset to 0 VS 0. Serves as client flag to start new game if needed.
    /// </summary>
    /// <param name="player"></param>
    public void Winner(Player player)
    {
      // Any player other than Player2 is counted as Player1. With 4 wins to 1, one more win for
      // Player1 makes 5 and resets both tallies to 0.
      int count = 0;
      if (player == Player2)
      {
        Player2Wins++;
        count = Player2Wins;
      }
      else
      {
        Player1Wins++;
        count = Player1Wins;
      }
      if (count > 4)
      {
        Player2Wins = Player1Wins = 0;     // Also sets public current game count to 0
      }
    }
  }
  public class TriggerPlayCardEventArgs : EventArgs
  {
    public Card Card { get; set; }

    public TriggerPlayCardEventArgs(Card card)
    {
      this.Card = card;
    }
  }
}
