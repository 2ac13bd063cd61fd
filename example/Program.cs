// Example: the computer plays both sides of one game, shows the board, then saves and restores the game.
using System;
using SequenceEngine;

// Has the computer play both sides, each turn evaluating the mover's hand against the opponent and
// playing a card until PlayCard reports a win or ten or fewer cards remain. It then prints the
// 10x10 board, reports the result, saves the game under 1, restores it and compares the two
// boards.
Game game = new Game("Example", true);
game.Deck.Shuffle();
game.StartPlay();
Player winner = null;
while (winner == null && game.CardsCount() > 10)
{
  Player player = game.WhoseMoveIsIt == 1 ? game.Player1 : game.Player2;
  game.EvaluatePlayHand(player, game.WhoseMoveIsIt == 1 ? game.Player2 : game.Player1);
  if (game.PlayCard(player, out string advice))
  {
    winner = player;
  }
  // WhoseMoveIsIt is printed before it flips, so the label names the player who just moved.
  Console.WriteLine("Player" + game.WhoseMoveIsIt + " (" + player.TokenColor + "): " + advice);
  game.WhoseMoveIsIt = game.WhoseMoveIsIt == 1 ? 2 : 1;
}
for (int row = 0; row < 10; row++)
{
  string line = string.Empty;
  for (int col = 0; col < 10; col++)
  {
    Card.TokenColor_Enum token = game.Board.TokenColor(row, col);
    // Each cell shows its card text plus the first letter of any token color, padded to 5
    // characters.
    line += (game.Board.ToString(row, col) + (token == Card.TokenColor_Enum.None ? "" : token.ToString().Substring(0, 1))).PadRight(5);
  }
  Console.WriteLine(line);
}
if (winner != null)
{
  game.Winner(winner);
  Console.WriteLine((winner == game.Player1 ? "Player1" : "Player2") + " wins with two sequences.");
}
else
{
  Console.WriteLine("The deck ran low before a side had two sequences.");
}
game.SaveState(1);
Game restored = game.RestoreGame(1);
bool same = true;
for (int row = 0; row < 10; row++)
{
  for (int col = 0; col < 10; col++)
  {
    // Only token colors and frozen flags are compared, and `same` stays false after the first
    // mismatch.
    same = same && restored.Board.TokenColor(row, col) == game.Board.TokenColor(row, col) &&
      restored.Board.IsFrozen(row, col) == game.Board.IsFrozen(row, col);
  }
}
Console.WriteLine("Restored board matches: " + same);
