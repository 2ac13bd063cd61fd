/*
 * Exercises the game engine's dealing, move scoring, card play, sequence detection, dead-card
 * swapping, board display, hand sorting and win counting. Most tests start from NewGame, which
 * deals and then empties both hands, so each test decides exactly which cards are held; Tokens
 * then places chips straight onto squares without playing cards. The usual order is
 * EvaluatePlayHand, which scores the hand and sets BestCard and each card's target square, then
 * PlayCard, which places the token, draws a replacement and raises events. Assertions read the
 * result back through the Board accessors and the players' counters.
 */
using System.Collections.Generic;
using System.Linq;
using SequenceEngine;
using Xunit;

namespace SequenceEngine.Tests
{
  public class GameTests
  {
    /// <summary>
    /// Returns a started game whose hands are both empty, so a test's hand holds only the cards it
    /// adds through HandCard; the deck keeps what is left after dealing (90 cards, per the first
    /// test), which later CardsCount checks count down from.
    /// </summary>
    private static Game NewGame()
    {
      Game game = new Game("Test", true);
      game.StartPlay();
      game.Player1.Hand.Clear();
      game.Player2.Hand.Clear();
      return game;
    }

    /// <summary>
    /// Adds a new card to the player's hand through Draw and returns that same instance, so a test
    /// can check it with Assert.Same or read the BoardRow and BoardCol that EvaluatePlayHand writes
    /// onto it.
    /// </summary>
    private static Card HandCard(Player player, Card.SuitType_Enum suit, Card.CardType_Enum face)
    {
      Card card = new Card(suit, face);
      player.Draw(card);
      return card;
    }

    /// <summary>
    /// Puts tokens of one color on the squares given as row, col pairs.
    /// </summary>
    internal static void Tokens(Game game, Card.TokenColor_Enum color, params int[] rowCols)
    {
      // rowCols is read as flat pairs and must hold an even count: for 4, 1, 4, 2 the loop visits
      // (4,1) and then (4,2).
      for (int i = 0; i < rowCols.Length; i += 2)
      {
        game.Board.BoardSquare[rowCols[i], rowCols[i + 1]].TokenColor = color;
        // Setting Status as well as the color marks the square as taken, which is what makes
        // IsOpen report false for it in the board test.
        game.Board.BoardSquare[rowCols[i], rowCols[i + 1]].Status = Card.SquareStatus_Enum.Token;
      }
    }

    [Fact]
    public void StartPlayDealsSevenEachAndShuffleKeepsEveryCard()
    {
      // This game is not dealt, so the deck still holds all 104 cards while the shuffle is
      // checked.
      Game game = new Game("Test", false);
      // Sorting the card strings before and after the shuffle compares which cards are present
      // while ignoring their order.
      List<string> before = game.Deck.Cards.Select(c => c.ToString()).OrderBy(s => s).ToList();
      game.Deck.Shuffle();
      Assert.Equal(before, game.Deck.Cards.Select(c => c.ToString()).OrderBy(s => s).ToList());
      Assert.Equal(104, game.CardsCount());

      game.StartPlay();

      // Dealing seven cards to each of two players takes 14, so 104 - 14 = 90 remain.
      Assert.Equal(90, game.CardsCount());
      Assert.Equal(7, game.Player1.Hand.Count);
      Assert.Equal(7, game.Player2.Hand.Count);
      Assert.Equal(Card.TokenColor_Enum.Green, game.Player1.TokenColor);
      Assert.Equal(Card.TokenColor_Enum.Blue, game.Player2.TokenColor);
      // Every dealt card carries its owner's token color.
      Assert.All(game.Player1.Hand, c => Assert.Equal(Card.TokenColor_Enum.Green, c.TokenColor));
      Assert.All(game.Player2.Hand, c => Assert.Equal(Card.TokenColor_Enum.Blue, c.TokenColor));
      Assert.Equal(1, game.WhoseMoveIsIt);
    }

    [Fact]
    public void ComputerPicksTheCardThatCompletesFiveAndAimsOnlyAtOpenSquares()
    {
      Game game = NewGame();
      // Green holds (4,1) through (4,4), and the Two of Hearts targets (4,5), so it is the card
      // that makes five.
      Tokens(game, Card.TokenColor_Enum.Green, 4, 1, 4, 2, 4, 3, 4, 4);
      // Blue on (3,8) takes one of the Nine of Spades' two squares, so its target must be the
      // other one, (9,1).
      Tokens(game, Card.TokenColor_Enum.Blue, 3, 8);
      Card nine = HandCard(game.Player1, Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine);
      Card two = HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two);
      HandCard(game.Player1, Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Queen);

      // Scores Player1's hand against Player2 and writes the chosen card into BestCard and
      // RecommendedBestCard.
      game.EvaluatePlayHand(game.Player1, game.Player2);

      Assert.Same(two, game.Player1.BestCard);
      Assert.Same(two, game.Player1.RecommendedBestCard);
      Assert.Equal((4, 5), (two.BoardRow, two.BoardCol));
      Assert.Equal((9, 1), (nine.BoardRow, nine.BoardCol)); // (3,8) is taken
      Assert.True(game.ResultsInSequence(two));
      Assert.False(game.ResultsInSequence(nine));
    }

    [Fact]
    public void PlayCardPutsTheTokenDrawsAndRaisesTheEvents()
    {
      Game game = NewGame();
      HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two);
      HandCard(game.Player1, Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine);
      Card triggered = null;
      int shown = 0;
      // The handlers record the card carried by TriggerPlayCard and how many times ShowGameBoard
      // is raised.
      game.TriggerPlayCard += (sender, e) => triggered = e.Card;
      game.ShowGameBoard += (sender, e) => shown++;
      game.EvaluatePlayHand(game.Player1, game.Player2);
      Card best = game.Player1.BestCard;

      // PlayCard returns true only for a win; a single token that forms no sequence returns false.
      bool won = game.PlayCard(game.Player1, out string advice);

      Assert.False(won);
      Assert.Equal(Card.TokenColor_Enum.Green, game.Board.TokenColor(best.BoardRow, best.BoardCol));
      Assert.False(game.Board.IsOpen(best.BoardRow, best.BoardCol));
      Assert.DoesNotContain(best, game.Player1.Hand);
      // Two held cards, minus one played, plus one drawn, leaves 2, and the deck drops from 90 to
      // 89.
      Assert.Equal(2, game.Player1.Hand.Count);
      Assert.Equal(89, game.CardsCount());
      Assert.Same(best, triggered);
      Assert.Equal(1, shown);
      // When the played card is the recommended one, the advice is the card's ToString(true) text
      // followed by " Sweet!".
      Assert.Equal(best.ToString(true) + " Sweet!", advice);
    }

    [Fact]
    public void APersonsOneEyedJackTakesTheOpponentsTokenOffAndIsAdvised()
    {
      Game game = NewGame();
      Tokens(game, Card.TokenColor_Enum.Green, 4, 1, 4, 2, 4, 3, 4, 4);
      Tokens(game, Card.TokenColor_Enum.Blue, 5, 5);
      HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two);
      Card jack = HandCard(game.Player1, Card.SuitType_Enum.Spades, Card.CardType_Enum.OneEyedJack);
      game.EvaluatePlayHand(game.Player1, game.Player2);
      // Overriding BestCard and the jack's square after scoring stands in for a person picking a
      // different move from the one the computer recommended.
      game.Player1.BestCard = jack;
      jack.BoardRow = 5;
      jack.BoardCol = 5;

      game.PlayCard(game.Player1, out string advice);

      Assert.Equal(Card.TokenColor_Enum.None, game.Board.TokenColor(5, 5));
      Assert.True(game.Board.IsOpen(5, 5));
      // Since the card played differs from the recommendation, the advice names the recommended
      // card and its square, the Two of Hearts at (4,5).
      Assert.Equal("Two ❤️ (4,5)  might have been better.", advice);
    }

    /// <summary>
    /// Each case gives four of the player's squares as row, col pairs and then the fifth square to
    /// play.
    /// </summary>
    [Theory]
    [InlineData(1, new[] { 0, 0, 0, 1, 0, 2, 0, 3 }, 0, 4)]        // row, from a corner
    [InlineData(2, new[] { 0, 0, 1, 0, 2, 0, 3, 0 }, 4, 0)]        // column, a corner for Blue
    [InlineData(1, new[] { 1, 1, 2, 2, 3, 3, 4, 4 }, 5, 5)]        // NW-SE diagonal
    [InlineData(1, new[] { 0, 4, 1, 3, 2, 2, 3, 1 }, 4, 0)]        // NE-SW diagonal from (0,4)
    public void FiveInARowIsASequenceAndIsFrozen(int playerNumber, int[] ownSquares, int row, int col)
    {
      Game game = NewGame();
      Player player = playerNumber == 1 ? game.Player1 : game.Player2;
      Tokens(game, player.TokenColor, ownSquares);
      Board_Square target = game.Board.BoardSquare[row, col];
      // The card given to the player is built from the target square's own suit and face, so it is
      // a card that maps to that square.
      HandCard(player, target.Suit, target.Face);
      int sounds = 0;
      game.PlaySequenceSound += (sender, e) => sounds++;
      game.EvaluatePlayHand(player, playerNumber == 1 ? game.Player2 : game.Player1);

      bool won = game.PlayCard(player, out string advice);

      // A single sequence does not win, so won stays false even though five are in line.
      Assert.False(won);
      Assert.Equal(player.TokenColor, game.Board.TokenColor(row, col));
      Assert.Equal(1, player.SequenceCount);
      Assert.Equal(1, sounds);
      for (int i = 0; i < ownSquares.Length; i += 2)
      {
        // Every square of the five is frozen, including corner squares listed in ownSquares.
        Assert.True(game.Board.IsFrozen(ownSquares[i], ownSquares[i + 1]));
      }
      Assert.True(game.Board.IsFrozen(row, col));
    }

    [Fact]
    public void FourInARowIsNoSequenceAndASecondSequenceWins()
    {
      Game game = NewGame();
      // Three Green tokens plus the Three of Hearts on (4,4) give only four in a row.
      Tokens(game, Card.TokenColor_Enum.Green, 4, 1, 4, 2, 4, 3);
      HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Three);
      game.EvaluatePlayHand(game.Player1, game.Player2);
      Assert.False(game.PlayCard(game.Player1, out string advice));
      Assert.Equal(Card.TokenColor_Enum.Green, game.Board.TokenColor(4, 4));
      Assert.Equal(0, game.Player1.SequenceCount);
      Assert.False(game.Board.IsFrozen(4, 4));

      // With (4,4) now Green, the Two of Hearts at (4,5) completes (4,1) through (4,5); setting
      // SequenceCount to 1 makes this the second sequence, and PlayCard returns true.
      game.Player1.Hand.Clear();
      HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two);
      game.Player1.SequenceCount = 1;
      game.EvaluatePlayHand(game.Player1, game.Player2);
      Assert.True(game.PlayCard(game.Player1, out advice));
      Assert.Equal(2, game.Player1.SequenceCount);
    }

    [Fact]
    public void ACardWithBothSquaresTakenIsSwappedOut()
    {
      Game game = NewGame();
      Card king = HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.King);
      HandCard(game.Player1, Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine);
      // In this test the King of Hearts' squares are (4,3) and (8,3); with only the first covered,
      // the card is still playable and is not swapped.
      Tokens(game, Card.TokenColor_Enum.Blue, 4, 3);
      Assert.False(game.SwapOutCoveredCard(game.Player1));

      Tokens(game, Card.TokenColor_Enum.Green, 8, 3);
      Assert.True(game.SwapOutCoveredCard(game.Player1));

      Assert.DoesNotContain(king, game.Player1.Hand);
      Assert.Equal(2, game.Player1.Hand.Count);
      // The swap draws one replacement: the hand stays at 2 and the deck goes from 90 to 89.
      Assert.Equal(89, game.CardsCount());
    }

    [Fact]
    public void PlayerTwoRescoresItsOwnHandAfterADeadCardIsSwapped()
    {
      Game game = NewGame();
      Tokens(game, Card.TokenColor_Enum.Blue, 4, 1, 4, 2, 4, 3, 4, 4);
      Tokens(game, Card.TokenColor_Enum.Green, 8, 3);
      HandCard(game.Player2, Card.SuitType_Enum.Hearts, Card.CardType_Enum.King);
      HandCard(game.Player2, Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine);
      HandCard(game.Player1, Card.SuitType_Enum.Clubs, Card.CardType_Enum.Five);
      // The test relies on this appended card being the one drawn in place of the dead King, which
      // Player2 then scores and plays at (4,5) to finish its row.
      game.Deck.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two));
      game.EvaluatePlayHand(game.Player2, game.Player1);

      game.PlayCard(game.Player2, out string advice);

      Assert.True(game.Player2CardPlayed.Match(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two)));
      Assert.Equal(Card.TokenColor_Enum.Blue, game.Board.TokenColor(4, 5));
      Assert.Equal(1, game.Player2.SequenceCount);
      // Player1's RecommendedBestCard is still null after a turn that only Player2 took.
      Assert.Null(game.Player1.RecommendedBestCard);
    }

    [Fact]
    public void StaleScoresOfAnEarlierTurnAreNotChosen()
    {
      Game game = NewGame();
      // Blue already has one sequence and holds (5,1) through (5,4), so Player1's best move is to
      // take a Blue token away.
      game.Player2.SequenceCount = 1;
      Tokens(game, Card.TokenColor_Enum.Blue, 5, 1, 5, 2, 5, 3, 5, 4);
      Tokens(game, Card.TokenColor_Enum.Green, 9, 8);
      Card twoEyed = HandCard(game.Player1, Card.SuitType_Enum.Clubs, Card.CardType_Enum.TwoEyedJack);
      // A high score and a target square left over as if from an earlier turn; the two-eyed jack
      // must not be chosen on this stale 900.
      twoEyed.SequenceScore = 900;
      twoEyed.BoardRow = 9;
      twoEyed.BoardCol = 8;
      Card oneEyed = HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.OneEyedJack);

      game.EvaluatePlayHand(game.Player1, game.Player2);

      Assert.Same(oneEyed, game.Player1.BestCard);
      // The one-eyed jack's target must hold an opponent token to remove.
      Assert.Equal(Card.TokenColor_Enum.Blue, game.Board.TokenColor(oneEyed.BoardRow, oneEyed.BoardCol));
    }

    [Fact]
    public void AOneEyedJackTakesTheOpponentsMostValuableTokenOff()
    {
      Game game = NewGame();
      game.Player2.SequenceCount = 1;
      // Blue has (5,1) through (5,4) in row 5 and (5,2), (6,2), (7,2) in column 2, so (5,2) is the
      // square shared by both lines.
      Tokens(game, Card.TokenColor_Enum.Blue, 5, 1, 5, 2, 5, 3, 5, 4, 6, 2, 7, 2);
      Card jack = HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.OneEyedJack);

      game.EvaluatePlayHand(game.Player1, game.Player2);

      Assert.Same(jack, game.Player1.BestCard);
      Assert.Equal((5, 2), (jack.BoardRow, jack.BoardCol)); // it also blocks (6,2),(7,2)
    }

    [Fact]
    public void ATwoEyedJackGoesToItsBestSquare()
    {
      Game game = NewGame();
      // Green holds (4,2) through (4,4); the jack is expected to extend this line at (4,5).
      Tokens(game, Card.TokenColor_Enum.Green, 4, 2, 4, 3, 4, 4);
      Card jack = HandCard(game.Player1, Card.SuitType_Enum.Clubs, Card.CardType_Enum.TwoEyedJack);

      game.EvaluatePlayHand(game.Player1, game.Player2);
      game.PlayCard(game.Player1, out string advice);

      Assert.Equal((4, 5), (jack.BoardRow, jack.BoardCol));
      Assert.Equal(Card.TokenColor_Enum.Green, game.Board.TokenColor(4, 5));
    }

    [Fact]
    public void ATwoEyedJackBlocksOnASquareAndNotOnACorner()
    {
      Game game = NewGame();
      game.Player2.SequenceCount = 1;
      // Blue holds (0,1) through (0,3) next to the corner (0,0), so (0,4) is the open square that
      // would give Blue five, and the jack must take it.
      Tokens(game, Card.TokenColor_Enum.Blue, 0, 1, 0, 2, 0, 3);
      Card jack = HandCard(game.Player1, Card.SuitType_Enum.Diamonds, Card.CardType_Enum.TwoEyedJack);
      HandCard(game.Player1, Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine);

      game.EvaluatePlayHand(game.Player1, game.Player2);

      Assert.Same(jack, game.Player1.BestCard);
      Assert.Equal((0, 4), (jack.BoardRow, jack.BoardCol));
    }

    [Fact]
    public void TheBoardShowsNamesColorsAndHints()
    {
      Game game = NewGame();
      Tokens(game, Card.TokenColor_Enum.Blue, 4, 5);
      Tokens(game, Card.TokenColor_Enum.Green, 1, 3);
      game.Board.BoardSquare[1, 3].IsFrozen = true;
      HandCard(game.Player1, Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ten);

      // A square's text is its face and suit, and the corner (0,0) shows "O".
      Assert.Equal("10♥", game.Board.ToString(3, 4));
      Assert.Equal("O", game.Board.ToString(0, 0));
      // Hearts show in red, while the Green-frozen (1,3) and the corner (0,0) show black.
      Assert.Equal(System.Drawing.Color.Red, game.Board.SuitColor(3, 4));
      Assert.Equal(System.Drawing.Color.Black, game.Board.SuitColor(1, 3));
      Assert.Equal(System.Drawing.Color.Black, game.Board.SuitColor(0, 0));
      // Token squares take their token's color as back color; the empty squares (1,1) and (0,1)
      // get LightGray and White.
      Assert.Equal(System.Drawing.Color.Blue, game.Board.BackColor(4, 5));
      Assert.Equal(System.Drawing.Color.Green, game.Board.BackColor(1, 3));
      Assert.Equal(System.Drawing.Color.LightGray, game.Board.BackColor(1, 1));
      Assert.Equal(System.Drawing.Color.White, game.Board.BackColor(0, 1));
      Assert.False(game.Board.IsOpen(4, 5));
      Assert.True(game.Board.IsOpen(3, 4));
      Assert.True(game.Board.IsFrozen(1, 3));
      Assert.Equal(Card.TokenColor_Enum.Blue, game.Board.TokenColor(4, 5));
      // CardInHand is true on both squares of the held Ten of Hearts, (3,4) and (8,1), and false
      // on a square it doesn't map to.
      Assert.True(game.CardInHand(game.Player1, 3, 4));
      Assert.True(game.CardInHand(game.Player1, 8, 1));
      Assert.False(game.CardInHand(game.Player1, 4, 5));
    }

    [Fact]
    public void SortCardsByBestCardLeavesRandomAndSortsBySuit()
    {
      Player player = new Player(false);
      player.Draw(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Two) { SequenceScore = 5 });
      player.Draw(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ace) { SequenceScore = 30 });
      player.Draw(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.King) { SequenceScore = 12 });
      player.Draw(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ten) { SequenceScore = 0 });
      player.Draw(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Nine) { SequenceScore = -1 });

      // "...random" keeps the draw order, "...best card" orders by SequenceScore from high to low,
      // and "...suit" groups Hearts, Spades, Diamonds, then Clubs.
      player.SortCards("...random");
      Assert.Equal(new[] { 5, 30, 12, 0, -1 }, player.Hand.Select(c => c.SequenceScore));
      player.SortCards("...best card");
      Assert.Equal(new[] { 30, 12, 5, 0, -1 }, player.Hand.Select(c => c.SequenceScore));
      player.SortCards("...suit");
      Assert.Equal(new[] { Card.SuitType_Enum.Hearts, Card.SuitType_Enum.Spades, Card.SuitType_Enum.Diamonds, Card.SuitType_Enum.Diamonds, Card.SuitType_Enum.Clubs },
        player.Hand.Select(c => c.Suit));
    }

    [Fact]
    public void WinnerCountsWinsAndStartsOverAfterTheFifth()
    {
      Game game = new Game("Test", false);
      // Player2's one win and Player1's four are kept; Player1's fifth win resets both counts to
      // 0.
      game.Winner(game.Player2);
      for (int i = 0; i < 4; i++)
      {
        game.Winner(game.Player1);
      }
      Assert.Equal(4, game.Player1Wins);
      Assert.Equal(1, game.Player2Wins);

      game.Winner(game.Player1);

      Assert.Equal(0, game.Player1Wins);
      Assert.Equal(0, game.Player2Wins);
    }
  }
}
