/*
 * Models a ten-by-ten card board in which each cell is a Board_Square. A square holds a fixed card
 * face and suit and its ring depth. It also holds play state that changes: token color, open
 * status, and anchor and frozen flags. The Board constructor builds the fixed layout once, then
 * stamps every square with its own row and column. Display helpers turn a position into a label, a
 * suit color and a background color, PlayCard writes a move onto the grid, and the query methods
 * read that same grid back. Every positional method indexes the array directly, so rows and
 * columns must lie in 0..9 or the access throws.
 */
using System;
using System.Collections.Generic;

namespace SequenceEngine
{
    /// <summary>
    /// One cell of the board. The card it shows is set at construction and not changed by this
    /// code, while Status, TokenColor and the flags change during play. Row and Col are not set by
    /// this constructor; Board fills them in after the whole grid exists.
    /// </summary>
    public class Board_Square
    {
        /// <summary>
        /// outer most ring is ring 0, proceeding to the middle.
        /// </summary>
        public int Ring { get; set; }
        /// <summary>
        /// One score per direction, matching the four Board.Vector_Orientation values. Nothing
        /// shown here computes them, so they stay 0 until other code assigns them.
        /// </summary>
        public int W_E_Score { get; set; }
        public int NW_SE_Score { get; set; }
        public int N_S_Score { get; set; }
        public int NE_SW_SCore { get; set; }
        /// <summary>
        /// Only code in the same assembly can set this combined score; like the directional scores,
        /// it starts at 0.
        /// </summary>
        public int AllVectorScore { get; internal set; }

        /// <summary>
        /// Every new square starts with Status Open and no token, so a freshly built board has no
        /// occupied cells.
        /// </summary>
        public Board_Square(Card.SuitType_Enum suit, Card.CardType_Enum face, int ring)
        {
            Status = Card.SquareStatus_Enum.Open;
            Face = face;
            Suit = suit;
            Ring = ring;
            TokenColor = Card.TokenColor_Enum.None;
        }
        public Card.CardType_Enum Face { get; set; }
        public Card.SuitType_Enum Suit { get; set; }
        public Card.SquareStatus_Enum Status { get; set; }
        public Card.TokenColor_Enum TokenColor { get; set; }
        /// <summary>
        /// Filled by the Board constructor's final loop, so a square passed around on its own can
        /// still report where it sits; both values are in 0..9.
        /// </summary>
        public int Row { get; set; }
        public int Col { get; set; }
        /// <summary>
        /// The Board constructor sets this only for the four corner cells, which carry suit None
        /// and face Open. SuitColor and BoardSquareCoverCount test it before anything else.
        /// </summary>
        public bool IsCorner { get; set; }
        public bool IsAnchor { get; set; }
        public bool IsFrozen { get; set; }
    }
    /// <summary>
    /// Owns the 10x10 grid that every method reads and writes in place. A change made through
    /// PlayCard is therefore seen right away by IsOpen, TokenColor, BackColor and
    /// BoardSquareCoverCount.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// The four line directions through a square: horizontal, the two diagonals and vertical.
        /// Their names match the four score properties on Board_Square.
        /// </summary>
        public enum Vector_Orientation
        {
            W_E, NW_SE, N_S,NE_SW
        }
        public event EventHandler ShowGameBoard;
        public List<List<Board_Square>> boardList { get; set; } = new List<List<Board_Square>>();
        /// <summary>
        /// 2 dimensional array containing Board_Squares
        /// </summary>
        public Board_Square[,] BoardSquare = new Board_Square[10, 10];
        /// <summary>
        /// Constructor.
        /// </summary>
        public Board()
        {
            //Create board
            BoardSquare[0, 0] = new Board_Square(Card.SuitType_Enum.None, Card.CardType_Enum.Open, 0);
            // The Board_Square constructor has no parameter for the corner flag, so it is set
            // right after creation; the other three corners follow the same pattern.
            BoardSquare[0, 0].IsCorner = true;
            // Each of the 100 cells is assigned explicitly. The same card can appear in two cells:
            // the six of diamonds sits at [0,1] and again at [7,3]. The third argument is the
            // ring, which equals the cell's distance to the nearest edge, min(row, col, 9 - row, 9
            // - col).
            BoardSquare[0, 1] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Six, 0);
            BoardSquare[0, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Seven, 0);
            BoardSquare[0, 3] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Eight, 0);
            BoardSquare[0, 4] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Nine, 0);
            BoardSquare[0, 5] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ten, 0);
            BoardSquare[0, 6] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Queen, 0);
            BoardSquare[0, 7] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.King, 0);
            BoardSquare[0, 8] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ace, 0);
            BoardSquare[0, 9] = new Board_Square(Card.SuitType_Enum.None, Card.CardType_Enum.Open, 0);
            BoardSquare[0, 9].IsCorner = true;
            BoardSquare[1, 0] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Five, 0);
            // Ring example: [1,1] is one step from the top and left edges, so it is ring 1. The
            // cells [4,4], [4,5], [5,4] and [5,5] sit four steps in and form ring 4, the
            // innermost.
            BoardSquare[1, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Three, 1);
            BoardSquare[1, 2] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two, 1);
            BoardSquare[1, 3] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Two, 1);
            BoardSquare[1, 4] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Three, 1);
            BoardSquare[1, 5] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Four, 1);
            BoardSquare[1, 6] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Five, 1);
            BoardSquare[1, 7] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Six, 1);
            BoardSquare[1, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Seven, 1);
            BoardSquare[1, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ace, 0);
            BoardSquare[2, 0] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Four, 0);
            BoardSquare[2, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Four, 1);
            BoardSquare[2, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.King, 2);
            BoardSquare[2, 3] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ace, 2);
            BoardSquare[2, 4] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ace, 2);
            BoardSquare[2, 5] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.King, 2);
            BoardSquare[2, 6] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Queen, 2);
            BoardSquare[2, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ten, 2);
            BoardSquare[2, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Eight, 1);
            BoardSquare[2, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.King, 0);
            BoardSquare[3, 0] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Three, 0);
            BoardSquare[3, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Five, 1);
            BoardSquare[3, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Queen, 2);
            BoardSquare[3, 3] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Queen, 3);
            BoardSquare[3, 4] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ten, 3);
            BoardSquare[3, 5] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Nine, 3);
            BoardSquare[3, 6] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Eight, 3);
            BoardSquare[3, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Nine, 2);
            BoardSquare[3, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine, 1);
            BoardSquare[3, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Queen, 0);
            BoardSquare[4, 0] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Two, 0);
            BoardSquare[4, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Six, 1);
            BoardSquare[4, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ten, 2);
            BoardSquare[4, 3] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.King, 3);
            BoardSquare[4, 4] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Three, 4);
            BoardSquare[4, 5] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two, 4);
            // The ring comes from the nearest edge, not the row: [4,6] gives min(4, 6, 5, 3) = 3,
            // so it is ring 3 even though it lies in row 4.
            BoardSquare[4, 6] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Seven, 3);
            BoardSquare[4, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Eight, 2);
            BoardSquare[4, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ten, 1);
            BoardSquare[4, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ten, 0);
            BoardSquare[5, 0] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ace, 0);
            BoardSquare[5, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Seven, 1);
            BoardSquare[5, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Nine, 2);
            BoardSquare[5, 3] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ace, 3);
            BoardSquare[5, 4] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Four, 4);
            BoardSquare[5, 5] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Five, 4);
            BoardSquare[5, 6] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Six, 3);
            BoardSquare[5, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Seven, 2);
            BoardSquare[5, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Queen, 1);
            BoardSquare[5, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Nine, 0);
            BoardSquare[6, 0] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.King, 0);
            BoardSquare[6, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Eight, 1);
            BoardSquare[6, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Eight, 2);
            BoardSquare[6, 3] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Two, 3);
            BoardSquare[6, 4] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Three, 3);
            BoardSquare[6, 5] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Four, 3);
            BoardSquare[6, 6] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Five, 3);
            BoardSquare[6, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Six, 2);
            BoardSquare[6, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.King, 1);
            BoardSquare[6, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Eight, 0);
            BoardSquare[7, 0] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Queen, 0);
            BoardSquare[7, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Nine, 1);
            BoardSquare[7, 2] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Seven, 2);
            BoardSquare[7, 3] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Six, 2);
            BoardSquare[7, 4] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Five, 2);
            BoardSquare[7, 5] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Four, 2);
            BoardSquare[7, 6] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Three, 2);
            BoardSquare[7, 7] = new Board_Square(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Two, 2);
            BoardSquare[7, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ace, 1);
            BoardSquare[7, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Seven, 0);
            BoardSquare[8, 0] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ten, 0);
            BoardSquare[8, 1] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ten, 1);
            BoardSquare[8, 2] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Queen, 1);
            BoardSquare[8, 3] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.King, 1);
            BoardSquare[8, 4] = new Board_Square(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ace, 1);
            BoardSquare[8, 5] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Two, 1);
            BoardSquare[8, 6] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Three, 1);
            BoardSquare[8, 7] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Four, 1);
            BoardSquare[8, 8] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Five, 1);
            BoardSquare[8, 9] = new Board_Square(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Six, 0);
            BoardSquare[9, 0] = new Board_Square(Card.SuitType_Enum.None, Card.CardType_Enum.Open, 0);
            BoardSquare[9, 0].IsCorner = true;
            BoardSquare[9, 1] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine, 0);
            BoardSquare[9, 2] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Eight, 0);
            BoardSquare[9, 3] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Seven, 0);
            BoardSquare[9, 4] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Six, 0);
            BoardSquare[9, 5] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Five, 0);
            BoardSquare[9, 6] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Four, 0);
            BoardSquare[9, 7] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Three, 0);
            BoardSquare[9, 8] = new Board_Square(Card.SuitType_Enum.Spades, Card.CardType_Enum.Two, 0);
            BoardSquare[9, 9] = new Board_Square(Card.SuitType_Enum.None, Card.CardType_Enum.Open, 0);
            BoardSquare[9, 9].IsCorner = true;

            // This loop must run after every cell exists; a cell left unassigned above would make
            // it throw a NullReferenceException.
            for (int row = 0; row <= 9; row++)
            {
                for (int col = 0; col <= 9; col++)
                {
                    BoardSquare[row, col].Row = row;
                    BoardSquare[row, col].Col = col;
                }
            }
        }

        
        /// <summary>
        /// Builds a label from the face, then the suit. [2,7], the ten of clubs, gives "10♣"; a
        /// corner has suit None and face Open, so it yields just "O".
        /// </summary>
        public string ToString(int row, int col)
        {
            Board_Square sq = BoardSquare[row, col];

            return FaceAbbreviation(sq.Face) + (SuitAbbreviation(sq.Suit));
        }

        public System.Drawing.Color SuitColor(int row, int col)
        {
            Board_Square sq = BoardSquare[row, col];
            // Corners are checked first because their suit is None, which the test below would
            // otherwise send to red.
            if (sq.IsCorner)
            {
                return System.Drawing.Color.Black;
            }
            else
            {
                // Spades and clubs are black; every other suit value falls through to red.
                return (sq.Suit == Card.SuitType_Enum.Spades || sq.Suit == Card.SuitType_Enum.Clubs) ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Returns the suit symbol. Suit None and any unlisted value give an empty string, which is
        /// why corner labels carry no symbol.
        /// </summary>
        private string SuitAbbreviation(Card.SuitType_Enum Suit)
        {
            switch (Suit)
            {

                case Card.SuitType_Enum.Clubs: return "♣";
                case Card.SuitType_Enum.Diamonds: return "♦";
                case Card.SuitType_Enum.Hearts: return "♥";
                case Card.SuitType_Enum.Spades: return "♠";
                default: return "";
            }
        }
        /// <summary>
        /// Maps each face to its label. The jacks get "J1" and "J2" to tell the two kinds apart,
        /// and any unlisted value shows as "?".
        /// </summary>
        private string FaceAbbreviation(Card.CardType_Enum Face)
        {
            switch (Face)
            {
                case Card.CardType_Enum.Ace: return "A";
                case Card.CardType_Enum.Open: return "O";
                case Card.CardType_Enum.Two: return "2";
                case Card.CardType_Enum.Three: return "3";
                case Card.CardType_Enum.Four: return "4";
                case Card.CardType_Enum.Five: return "5";
                case Card.CardType_Enum.Six: return "6";
                case Card.CardType_Enum.Seven: return "7";
                case Card.CardType_Enum.Eight: return "8";
                case Card.CardType_Enum.Nine: return "9";
                case Card.CardType_Enum.Ten: return "10";
                case Card.CardType_Enum.OneEyedJack: return "J1";
                case Card.CardType_Enum.TwoEyedJack: return "J2";
                case Card.CardType_Enum.Queen: return "Q";
                case Card.CardType_Enum.King: return "K";
                default: return "?";
            }
        }

        /// <summary>
        /// Applies a card at the card's own BoardRow and BoardCol, so the caller must set those
        /// first. A one-eyed jack clears the target square back to Open with no token; any other
        /// card marks the square as Token in the player's color.
        /// </summary>
        internal bool PlayCard(Card bestCard, Player player)
        {
            // The card object takes the player's color even for a one-eyed jack, whose square ends
            // up with no color.
            bestCard.TokenColor = player.TokenColor;
            if (bestCard.Face == Card.CardType_Enum.OneEyedJack)
            {
                BoardSquare[bestCard.BoardRow, bestCard.BoardCol].Status = Card.SquareStatus_Enum.Open;
                BoardSquare[bestCard.BoardRow, bestCard.BoardCol].TokenColor = Card.TokenColor_Enum.None;
            }
            else
            {
                BoardSquare[bestCard.BoardRow, bestCard.BoardCol].Status = Card.SquareStatus_Enum.Token;
                BoardSquare[bestCard.BoardRow, bestCard.BoardCol].TokenColor = player.TokenColor;
            }
            // Anchor is cleared in both branches, so a square that was just covered or cleared
            // never keeps the flag it had before.
            BoardSquare[bestCard.BoardRow, bestCard.BoardCol].IsAnchor = false;
            player.RemoveCard(bestCard);
            // Returns true only when the player's SequenceCount equals exactly 2 at this point.
            // This method never assigns SequenceCount itself, so the result depends on how that
            // count is kept up to date.
            return player.SequenceCount == 2;
        }

        /// <summary>
        /// A token decides the color first: Blue for a blue token and Green for any other non-None
        /// color. Without a token, the cell follows a checkerboard by the parity of row + col, so
        /// [0,0] is LightGray and [0,1] is White.
        /// </summary>
        public System.Drawing.Color BackColor(int row, int col)
        {
            if (BoardSquare[row, col].TokenColor != Card.TokenColor_Enum.None)
            {
                return (BoardSquare[row, col].TokenColor == Card.TokenColor_Enum.Blue) ? System.Drawing.Color.Blue : System.Drawing.Color.Green;
            }
            return ((row + col) % 2 == 0) ? System.Drawing.Color.LightGray : System.Drawing.Color.White;
        }

        /// <summary>
        /// True only while Status is Open. PlayCard's one-eyed-jack branch sets a square back to
        /// Open, so an occupied square can become open again.
        /// </summary>
        public bool IsOpen(int row, int col)
        {
            return (BoardSquare[row, col].Status == Card.SquareStatus_Enum.Open);
        }

        

        /// <summary>
        /// Walks the player's hand and returns at the first card whose Match accepts this square;
        /// an empty hand gives false.
        /// </summary>
        public bool CardInHand(Player player, int row, int col)
        {
            Board_Square sq = BoardSquare[row, col];
            foreach (Card card in player.Hand)
            {
                if (card.Match(sq)) return true;
            }
            return false;
        }

        public bool IsFrozen(int row, int col)
        {
            return (BoardSquare[row, col].IsFrozen);
        }

        /// <summary>
        /// Returns None for a square without a token; BackColor checks for that value before
        /// choosing a token color.
        /// </summary>
        public Card.TokenColor_Enum TokenColor(int row, int col)
        {
            return BoardSquare[row, col].TokenColor;
        }

        /// <summary>
        /// Counts how many squares that match the given card are already taken, meaning not Open.
        /// The result runs from 0 up to the number of matching cells; for the six of diamonds, with
        /// both of its cells occupied, the count is 2.
        /// </summary>
        internal int BoardSquareCoverCount(Card card)
        {
            int count = 0;
            // The loops visit all 100 cells, corners included; the IsCorner test inside filters
            // the corners out.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    // IsCorner is tested before Match is called, so a corner never reaches Match
                    // and never adds to the count.
                    if (!BoardSquare[i, j].IsCorner && card.Match(BoardSquare[i, j]))
                    {
                        // Uses IsOpen on the same indexes, so any square whose Status is something
                        // other than Open counts as covered.
                        if (!IsOpen(i, j)) count++;
                    }
                }
            }
            return count;
        }
    }
}
