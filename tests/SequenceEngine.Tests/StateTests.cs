using System;
using System.IO;
using SequenceEngine;
using Xunit;

namespace SequenceEngine.Tests
{
  [CollectionDefinition("Files", DisableParallelization = true)]
  public class FilesCollection
  {
  }

  /// <summary>
  /// These tests write files into the working folder, so each starts in a fresh temporary folder.
  /// </summary>
  [Collection("Files")]
  public class StateTests : IDisposable
  {
    private readonly string startFolder = Directory.GetCurrentDirectory();
    private readonly string tempFolder = Path.Combine(Path.GetTempPath(), "SequenceEngineTests_" + Path.GetRandomFileName());

    public StateTests()
    {
      Directory.CreateDirectory(tempFolder);
      Directory.SetCurrentDirectory(tempFolder);
    }

    public void Dispose()
    {
      Directory.SetCurrentDirectory(startFolder);
      Directory.Delete(tempFolder, true);
    }

    private static void AssertSameBoard(Game expected, Game actual)
    {
      for (int row = 0; row < 10; row++)
      {
        for (int col = 0; col < 10; col++)
        {
          Assert.Equal(expected.Board.TokenColor(row, col), actual.Board.TokenColor(row, col));
          Assert.Equal(expected.Board.IsFrozen(row, col), actual.Board.IsFrozen(row, col));
          Assert.Equal(expected.Board.IsOpen(row, col), actual.Board.IsOpen(row, col));
          Assert.Equal(expected.Board.ToString(row, col), actual.Board.ToString(row, col));
        }
      }
    }

    [Fact]
    public void SaveStateThenRestoreGameGivesTheSameGame()
    {
      Game game = new Game("Saved", false);
      game.Deck.Shuffle();
      game.StartPlay();
      game.EvaluatePlayHand(game.Player1, game.Player2);
      game.PlayCard(game.Player1, out string advice);
      GameTests.Tokens(game, Card.TokenColor_Enum.Blue, 6, 6);
      game.Board.BoardSquare[6, 6].IsFrozen = true;
      game.WhoseMoveIsIt = 2;

      game.SaveState(7);
      Game restored = game.RestoreGame(7);

      Assert.Equal("Saved", restored.GameToken);
      Assert.Equal(2, restored.WhoseMoveIsIt);
      Assert.Equal(game.CardsCount(), restored.CardsCount());
      Assert.Equal(game.Player1.Hand.ConvertAll(c => c.ToString()), restored.Player1.Hand.ConvertAll(c => c.ToString()));
      Assert.Equal(game.Player2.Hand.ConvertAll(c => c.ToString()), restored.Player2.Hand.ConvertAll(c => c.ToString()));
      AssertSameBoard(game, restored);
    }
  }
}
