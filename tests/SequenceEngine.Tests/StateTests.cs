/*
 * Checks that a saved game restores as the same game, and that saved states pass between players
 * through git. The "Files" collection runs these tests one at a time, and the constructor and
 * Dispose give each test a fresh temporary current folder and return to the original one
 * afterward. The git tests make a bare repository, clone it for each player with Join, push one
 * player's state with PushGameState, and read it back with PullGameState and RestoreGame.
 */
using System;
using System.IO;
using SequenceEngine;
using Xunit;

namespace SequenceEngine.Tests
{
  /// <summary>
  /// The tests change the process-wide current directory, so running two at once would let them
  /// write into each other's folders.
  /// </summary>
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
    /// <summary>
    /// Captured when the instance is built, before the constructor moves into tempFolder, so
    /// Dispose can move back.
    /// </summary>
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
      // The test moves back to startFolder before the recursive delete, so the folder being
      // removed is no longer the current directory.
      Directory.Delete(tempFolder, true);
    }

    /// <summary>
    /// Compares token color, frozen and open state, and text on every square of the 10 by 10 board.
    /// </summary>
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

    private static void Git(string arguments)
    {
      // git's exit code must be 0; any failure ends the test here.
      Assert.Equal(0, GitStateHelper.ProcessDOSCommand("git", arguments, out string error, out string output));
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

      // The state is saved under number 7 and read back under the same number into a new Game.
      game.SaveState(7);
      Game restored = game.RestoreGame(7);

      Assert.Equal("Saved", restored.GameToken);
      Assert.Equal(2, restored.WhoseMoveIsIt);
      Assert.Equal(game.CardsCount(), restored.CardsCount());
      Assert.Equal(game.Player1.Hand.ConvertAll(c => c.ToString()), restored.Player1.Hand.ConvertAll(c => c.ToString()));
      Assert.Equal(game.Player2.Hand.ConvertAll(c => c.ToString()), restored.Player2.Hand.ConvertAll(c => c.ToString()));
      AssertSameBoard(game, restored);
    }

    [Fact]
    public void GitIsInstalledAndTheInstallerReportsNoError()
    {
      Assert.True(GitStateHelper.IsGitInstalled());
      // The stubs folder is located by walking five levels up from the test's build output folder.
      string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs"));
      Assert.True(string.IsNullOrWhiteSpace(GitStateHelper.InstallGit(stubs)));
    }

    private const string repo = "C:\\SequenceGameStates\\";

    /// <summary>
    /// Makes the player's working folder, with a clone of remote.git and the link to its game file, the current folder.
    /// </summary>
    private void Join(string player)
    {
      // Each player gets a subfolder of tempFolder, so ../remote.git points at the bare repository
      // made by the test.
      Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(tempFolder, player)).FullName);
      Git("clone -q ../remote.git " + repo);
      Git("-C " + repo + " config user.name " + player);
      Git("-C " + repo + " config user.email " + player + "@example.com");
      File.CreateSymbolicLink(repo + "Game_Shared.json", repo + "/Game_Shared.json");
    }

    [Fact]
    public void AMovePushedByOnePlayerIsPulledAndRestoredByTheOther()
    {
      Git("init -q --bare remote.git");
      Join("b");
      // "a" joins last, so the game is saved and pushed from a's folder.
      Join("a");
      Game game = new Game("Shared", false);
      game.Deck.Shuffle();
      game.StartPlay();
      game.EvaluatePlayHand(game.Player1, game.Player2);
      game.PlayCard(game.Player1, out string advice);
      game.SaveState(3);
      Assert.Equal(0, GitStateHelper.PushGameState(3, "Shared", out string pushMessage));
      string saved = File.ReadAllText("C:\\Temp\\Sequences\\SequenceGame003.json");

      // The pull runs from b's folder, so the state must arrive through the remote.
      Directory.SetCurrentDirectory(Path.Combine(tempFolder, "b"));
      string pulled = GitStateHelper.PullGameState(3, "Shared", out string error, out string output);
      Game restored = new Game("Shared", false).RestoreGame(3);

      Assert.Equal(saved, pulled);
      AssertSameBoard(game, restored);
    }

    [Fact]
    public void APullStoppedByAnUncommittedMovePushesItAndReturnsTheState()
    {
      Git("init -q --bare remote.git");
      Join("a");
      // The clone pulls with rebase before the new move is written into the shared game file
      // without committing it.
      Git("-C " + repo + " config pull.rebase true");
      Game game = new Game("Shared", false);
      game.StartPlay();
      game.SaveState(3);
      Assert.Equal(0, GitStateHelper.PushGameState(3, "Shared", out string pushMessage));
      game.EvaluatePlayHand(game.Player1, game.Player2);
      game.PlayCard(game.Player1, out string advice);
      game.SaveState(4);
      string saved = File.ReadAllText("C:\\Temp\\Sequences\\SequenceGame004.json");
      // The shared game file now holds an uncommitted move when the pull starts; the pull must
      // still return this state and report no error.
      File.WriteAllText(repo + "Game_Shared.json", saved);

      string pulled = GitStateHelper.PullGameState(4, "Shared", out string error, out string output);

      Assert.Equal(saved, pulled);
      Assert.Equal(string.Empty, error);
    }

    [Fact]
    public void PullGameStateWithoutARepositoryReturnsGitsError()
    {
      // The fresh temporary folder has no repository, so the pull returns an empty state and git's
      // own error text.
      string pulled = GitStateHelper.PullGameState(1, "Lost", out string error, out string output);

      Assert.Equal(string.Empty, pulled);
      Assert.Contains("not a git repository", error);
    }
  }
}
