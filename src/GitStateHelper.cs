using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Policy;

namespace SequenceEngine
{
  public static class GitStateHelper
  {
    /// <summary>
    /// Working folder of the state repository. The trailing backslash lets file names be appended
    /// directly, as in "Game_" + token + ".json".
    /// </summary>
    private const string STATEFILE = "C:\\SequenceGameStates\\";

    /// <summary>
    /// Both partners call this function to sync up a new move state for their game. It attempts to pull
    /// a new game state from the remote repository. If there are unstaged local changes, the local state
    /// is pushed first and the pull is repeated.
    /// </summary>
    /// <param name="state"></param>
    /// <param name="GameToken"></param>
    /// <param name="stdErrorMsg"></param>
    /// <param name="stdOutputMsg"></param>
    /// <returns> serialized Game state for the current player</returns>
    public static string PullGameState(int state, string GameToken, out string stdErrorMsg, out string stdOutputMsg)
    {
      stdErrorMsg = string.Empty;
      stdOutputMsg = string.Empty;
      try
      {
        string msgOutput, msgError;
        // Creates the folder if it is missing. It does not clone anything, so a git pull in a new,
        // empty folder fails.
        STATEFILE_Exists();
        // ProcessDOSCommand fills standard error first, so msgOutput receives git's standard error
        // and msgError its standard output. The unstaged-changes text is therefore searched in
        // standard error.
        int result = PullNewState(out msgOutput, out msgError);
        if (result != 0)
        {
          if(msgOutput.Contains("You have unstaged changes"))
          {
            string pushErrorMsg;
            // Commits and pushes the local move so the pull can proceed. The pull is then retried
            // once.
            result = PushGameState(state, GameToken, out pushErrorMsg);         // handled
            if (result != 0)
            {
              stdErrorMsg = pushErrorMsg;
              stdOutputMsg = msgError;
              return string.Empty;
            }
            else
            {
              result = PullNewState(out msgOutput, out msgError);
              if (result != 0)
              {
                stdErrorMsg = msgOutput;
                stdOutputMsg = msgError;
                return string.Empty;
              }
            }
          }
          else
          {
            stdErrorMsg = msgOutput;      // New not handled conditions
            stdOutputMsg = msgError;
            return string.Empty;
          }
        }
        // The pull succeeded - the repository file holds the most recent move
        string gameStateFile = STATEFILE + "Game_" + GameToken + ".json";
        string gameState = File.ReadAllText(gameStateFile);
        // Archives the pulled state under the move number, overwriting any earlier copy. For
        // example, state 7 becomes SequenceGame007.json, the same name PushGameState reads.
        // C:\Temp\Sequences is not created here.
        File.Copy(gameStateFile, "C:\\Temp\\Sequences\\SequenceGame" + state.ToString("000") + ".json", true);
        // Only successful Pull action
        return gameState;
      }
      catch (Exception ex) { stdErrorMsg = ex.Message; }
      // An empty string always means the state was not read. The reason is in stdErrorMsg.
      return string.Empty;
    }
    /// <summary>
    /// Pulls the remote game state repository.
    /// </summary>
    /// <returns>exit code of the git pull</returns>
    public static int PullNewState(out string stdErrorMsg, out string stdOutputMsg)
    {
      // cd and git pull run in one cmd call, so the pull runs inside the repository folder and the
      // returned code is git's.
      return ProcessDOSCommand("cmd", "/c cd C:\\SequenceGameStates\\ && git pull", out stdErrorMsg, out stdOutputMsg);
    }
    /// <summary>
    /// This command enables a new move to be played. The saved state is copied to the repository,
    /// committed and pushed.
    /// </summary>
    /// <returns></returns>
    public static int PushGameState(int state, string GameToken, out string msg)
    {
      string stdErrorMsg = string.Empty;
      string stdOutputMsg = string.Empty;
      STATEFILE_Exists();
      // establish the most recent state archive for this game, move it to the repo
      string fileToPush = "C:\\Temp\\Sequences\\SequenceGame" + state.ToString("000") + ".json";
      string GameStateRepoFile = STATEFILE + "Game_" + GameToken + ".json";
      // This copy is outside the try, so a missing archive throws to the caller instead of
      // returning -1000.
      File.Copy(fileToPush, GameStateRepoFile, true);

      try
      {
        msg = "(Git error)";
        // Only letters and digits reach the command line; for example, "ab-12 x" becomes "ab12x".
        // Quotes or & in the token cannot end the commit message or chain another command.
        string safeToken = new string(GameToken.Where(char.IsLetterOrDigit).ToArray());
        // && stops at the first failing step, so push runs only after a successful commit. On a
        // clean tree, ProcessDOSCommand turns git's "nothing to commit" output into 0, and push is
        // skipped.
        int result = ProcessDOSCommand("cmd", "/c cd C:\\SequenceGameStates\\ && " +
          "git add * && " +
          "git commit -m \"commit Game_" + safeToken + " state\" && " +
          "git push", out stdErrorMsg, out stdOutputMsg);
        if(result != 0)
        {
          msg = msg + " " + stdErrorMsg + Environment.NewLine + stdOutputMsg;
        }
        return result;
      }
      catch (Exception ex)
      {
        msg = ex.Message;
        // -1000 marks an exception rather than a process exit code.
        return -1000;
      }
    }

    public static void STATEFILE_Exists()
    {
      if (!Directory.Exists(STATEFILE))
      {
        Directory.CreateDirectory(STATEFILE);
      }
    }
    /// <summary>
    /// Handles the event display and return codes from git from DOS 
    /// </summary>
    /// <param name="command"></param>
    /// <param name="parms"></param>
    /// <param name="stdErrorMsg"></param>
    /// <param name="stdOutputMsg"></param>
    /// <returns></returns>
    public static int ProcessDOSCommand(string command, string parms,
      out string stdErrorMsg, out string stdOutputMsg)
    {
      string stdError = string.Empty;
      string stdOutput = string.Empty;
      stdErrorMsg = string.Empty;
      stdOutputMsg = string.Empty;
      try
      {
        using (var process = new Process())
        {
          // The handlers are attached before Start. e.Data is null at the end of each stream,
          // which adds a trailing empty line.
          process.OutputDataReceived += (sender, e) =>
          {
            stdOutput += e.Data + Environment.NewLine;
          };
          process.ErrorDataReceived += (sender, e) =>
          {
            stdError += e.Data + Environment.NewLine;
          };
          // Redirecting the streams requires UseShellExecute = false.
          ProcessStartInfo processStartInfo = new ProcessStartInfo(command, parms)
          {
            UseShellExecute = false,
            CreateNoWindow = true,
            WindowStyle = ProcessWindowStyle.Hidden,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
          };
          process.StartInfo = processStartInfo;
          process.EnableRaisingEvents = true;
          process.Start();
          // Async reading may only begin after Start. WaitForExit() without a timeout also waits
          // for redirected output to drain, so stdOutput is complete at the next check. The call
          // blocks until the command exits.
          process.BeginOutputReadLine();
          process.BeginErrorReadLine();
          process.WaitForExit();
          // A clean working tree counts as success whatever the exit code. Both out messages stay
          // empty in that case.
          if (stdOutput.IndexOf("nothing to commit, working tree clean") > -1)
          {
            return 0;
          }
          stdErrorMsg = stdError;
          stdOutputMsg = stdOutput;
          return process.ExitCode;
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Tests the presence of the git install - should be in the path.
    /// </summary>
    /// <returns></returns>
    public static bool IsGitInstalled()
    {
      string stdErrorMsg = string.Empty;
      string stdOutputMsg = string.Empty;

      int result = ProcessDOSCommand("cmd", "/c git version", out stdErrorMsg, out stdOutputMsg);
      // Output must begin with "git version". Otherwise the result is false even when the exit
      // code is 0.
      if (!stdOutputMsg.StartsWith("git version"))
      {
        return false;
      }
      return (result == 0);
    }

    /// <summary>
    /// Execute the main git installer .exe.
    /// </summary>
    /// <param name="executablePath"></param>
    public static string InstallGit(string executablePath)
    {
      string stdErrorMsg = string.Empty;
      string stdOutputMsg = string.Empty;
      string exeName = Path.Combine(executablePath, "Git-2.45.1-64-bit.exe");
      // Blocks until the installer exits. Its exit code is ignored, and only standard error text
      // is returned.
      int result = ProcessDOSCommand("cmd", "/c " + exeName, out stdErrorMsg, out stdOutputMsg);

      return stdErrorMsg;
    }
  }
}
