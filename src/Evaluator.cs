/*
 * Rates every card in a player's hand by the value of its best placement on a 10×10 board, judged
 * over five-square lines. Score runs one-eyed jacks first, which may pick an opponent token to
 * remove while the opponent has one sequence. It then runs two-eyed jacks over all open squares
 * and regular cards at their matching squares, stopping early on a removal or a completing jack;
 * Player.TopCardScore is called at every exit. Each candidate square goes through
 * CardScorePosition, which calls ScoreVector in four directions, and ScoreVector combines
 * MaximalVector, PotentialSequence, OffensiveScore and DefensiveScore. Scores and IsAnchor flags
 * are written onto shared cards and board squares, so the calls must keep this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SequenceEngine
{
    /// <summary>
    /// Holds the board and both players for one scoring pass; results are written onto the cards in
    /// Player.Hand and onto board squares rather than returned.
    /// </summary>
    public class Evaluator
    {
        private Board Board { get; set; }
        private Player Player { get; set; }
        private Player Opponent { get; set; }
        public Evaluator(Board board, Player player, Player opponent)
        {
            Board = board;
            Player = player;
            Opponent = opponent;
        }

        /// <summary>
        /// Every card is reset to 0 first, so a card left unrated by an early return ends with 0
        /// rather than a score from an earlier call.
        /// </summary>
        public void Score()
        {
            foreach (Card card in Player.Hand)
            {
                card.SequenceScore = 0;
            }
            // IsAnchor is raised only around this card's own CardScore call, so OffensiveScore
            // leaves this card out when it counts hand cards that could fill open squares.
            foreach (Card oneEyedCard in Player.Hand.Where(c => c.Face == Card.CardType_Enum.OneEyedJack))
            {
                oneEyedCard.IsAnchor = true;
                CardScore(oneEyedCard);
                oneEyedCard.IsAnchor = false;
                // -1 is set only when a jack has chosen an opponent token to remove; that move
                // wins outright and no other card is rated.
                if (oneEyedCard.SequenceScore == -1)
                {
                    Player.TopCardScore(Player.Hand);
                    return;
                }
            }
            foreach (Card twoEyedCard in Player.Hand.Where(c => c.Face == Card.CardType_Enum.TwoEyedJack))
            {
                twoEyedCard.IsAnchor = true;
                CardScore(twoEyedCard);
                twoEyedCard.IsAnchor = false;
                // 1000 or more means the jack completes a line, so rating stops and the regular
                // cards keep their reset score of 0.
                if (twoEyedCard.SequenceScore >= 1000)
                {
                    Player.TopCardScore(Player.Hand);
                    return;
                }
            }
            // Regular cards are rated last and never end the pass early; each keeps its best of up
            // to two placements.
            foreach (Card card in Player.Hand.Where(c => c.Face != Card.CardType_Enum.OneEyedJack && c.Face != Card.CardType_Enum.TwoEyedJack))
            {
                card.IsAnchor = true;
                CardScore(card);
                card.IsAnchor = false;
            }
            Player.TopCardScore(Player.Hand);

        }

        /// <summary>
        /// Writes SequenceScore, BoardRow and BoardCol onto the card; each square it rates also has
        /// its directional scores and AllVectorScore overwritten.
        /// </summary>
        private void CardScore(Card card)
        {
            switch (card.Face)
            {
                case Card.CardType_Enum.OneEyedJack:
                    //use 1IJack to break Opp
                    if (Opponent.SequenceCount == 1)
                    {
                        // Each entry is a five-square line holding four opponent tokens or corners
                        // and one empty non-corner square.
                        List<List<Board_Square>> bsList = PotentialSequences(Opponent);
                        if (bsList.Count > 0)
                        {
                            Board_Square bestSquare = null;
                            int score = 0;
                            foreach (List<Board_Square> sequenceScoreboard in bsList)
                            {
                                // The first removable square in each line gets one point less than
                                // the later ones, so with equal TakeOutScore values the later
                                // square in that line wins.
                                int corescore = -1;
                                int tempScore = 0;
                                foreach (Board_Square b in sequenceScoreboard)
                                {
                                    // Only unfrozen opponent tokens can be removed; corners and
                                    // the empty square in the line are passed over.
                                    if (!b.IsFrozen && b.TokenColor == Opponent.TokenColor)
                                    {
                                        // TakeOutScore rates the square as a placement of the card
                                        // printed on it, using the opponent's colour.
                                        tempScore = TakeOutScore(b);
                                        tempScore += corescore;
                                        corescore = 0; //avoids corner double count
                                        if (tempScore > score)
                                        {
                                            score = tempScore;
                                            bestSquare = b;
                                        }
                                    }
                                }
                            }
                            // -1 is the flag Score checks; the target square's position, suit and
                            // face are stored on the jack.
                            card.SequenceScore = -1;
                            card.BoardRow = bestSquare.Row;
                            card.BoardCol = bestSquare.Col;
                            card.ReplaceBySuit1IJack = bestSquare.Suit;
                            card.ReplaceFaceBy1IJack = bestSquare.Face;
                        }

                    }
                    break;
                case Card.CardType_Enum.TwoEyedJack:
                    // IsSequence is cleared because ScoreVector only ever sets it, and a true
                    // value ends the outer scan below.
                    card.IsSequence = false;
                    card.SequenceScore = 0;
                    // If no open, non-corner, unfrozen square is found, the jack keeps its earlier
                    // position with a score of 0.
                    int bestRow = card.BoardRow, bestCol = card.BoardCol;
                    for (int row = 0; row < 10; row++)
                    {
                        for (int col = 0; col < 10; col++)
                        {
                            if (Board.IsOpen(row, col))
                            {
                                if (!Board.BoardSquare[row, col].IsCorner && !Board.BoardSquare[row, col].IsFrozen)
                                {
                                    CardScorePosition(card, row, col);
                                    int squareScore = Board.BoardSquare[row, col].AllVectorScore +
                                        Board.BoardSquare[row, col].Ring;
                                    // With >=, ties move to the later square in row-major order,
                                    // and a square scoring 0 still replaces the starting position.
                                    if (squareScore >= card.SequenceScore)
                                    {
                                        card.SequenceScore = squareScore;
                                        bestRow = row;
                                        bestCol = col;
                                    }
                                    // This break only leaves the column loop; the row loop ends
                                    // through IsSequence, which ScoreVector sets when a window
                                    // reaches 1000 or returns 1001.
                                    if (card.SequenceScore >= 1000)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (card.IsSequence)
                            break;
                    }
                    card.BoardRow = bestRow;
                    card.BoardCol = bestCol;
                    // Blocking the opponent's only near-complete line overrides any non-completing
                    // placement with a fixed 900, below the 1000 and 1001 of completing moves.
                    if (Opponent.SequenceCount == 1 && !card.IsSequence)
                    {
                        List<List<Board_Square>> bsList = PotentialSequences(Opponent);
                        if (bsList.Count > 0)
                        {
                            // Every line from PotentialSequences has one empty non-corner square,
                            // so Score2IJack finds a square whenever the list is not empty.
                            Board_Square bestBS = Score2IJack(bsList);
                            card.SequenceScore = 900;
                            card.BoardCol = bestBS.Col;
                            card.BoardRow = bestBS.Row;
                        }
                    }
                    break;

                default: //regular card
                    {
                        // The clones keep the two candidate placements apart. Only the first two
                        // open squares the card matches, in row-major order, are scored.
                        Card card1 = card.Clone();
                        Card card2 = card.Clone();
                        card1.SequenceScore = card2.SequenceScore = 0;
                        bool Pos1Set = false;
                        bool Pos2Set = false;
                        for (int row = 0; row < 10; row++)
                        {
                            for (int col = 0; col < 10; col++)
                            {
                                if (Board.IsOpen(row, col) && card.Match(Board.BoardSquare[row, col]))
                                {
                                    if (!Pos1Set)
                                    {
                                        card1.BoardPosition = 1;
                                        CardScorePosition(card1, row, col);
                                        card1.SequenceScore = Board.BoardSquare[row, col].AllVectorScore +
                                            Board.BoardSquare[row, col].Ring;
                                        Pos1Set = true;
                                    }
                                    else
                                    {
                                        card2.BoardPosition = 2;
                                        CardScorePosition(card2, row, col);
                                        card2.SequenceScore = Board.BoardSquare[row, col].AllVectorScore +
                                                Board.BoardSquare[row, col].Ring;
                                        Pos2Set = true;
                                        break;
                                    }
                                }
                            }
                            if (Pos2Set)
                            {
                                break;
                            }
                        }
                        // Ties go to card2, including when both scores are 0. With no second
                        // match, card2 still carries the card's original position and
                        // BoardPosition from the clone.
                        if (card1.SequenceScore > card2.SequenceScore)
                        {
                            card.SequenceScore = card1.SequenceScore;
                            card.BoardCol = card1.BoardCol;
                            card.BoardRow = card1.BoardRow;
                            card.BoardPosition = card1.BoardPosition;
                        }
                        else
                        {
                            card.SequenceScore = card2.SequenceScore;
                            card.BoardCol = card2.BoardCol;
                            card.BoardRow = card2.BoardRow;
                            card.BoardPosition = card2.BoardPosition;
                        }

                    }
                    break;
            }
        }
        /// <summary>
        /// Builds a card from the square's own suit, face and token colour and runs the same
        /// position scoring used for placements. The square's stored directional scores are
        /// overwritten. Because the colour is the opponent's, the 1001 shortcut in ScoreVector does
        /// not apply here.
        /// </summary>
        private int TakeOutScore(Board_Square bs)
        {
            Card c = new Card(bs.Suit, bs.Face); //get suit and face from the square
            c.TokenColor = bs.TokenColor;
            int row = bs.Row;
            int col = bs.Col;
            CardScorePosition(c, row, col);
            return (Board.BoardSquare[row, col].AllVectorScore + Board.BoardSquare[row, col].Ring);
        }
        /// <summary>
        /// Tallies the empty non-corner squares across all candidate opponent lines and returns the
        /// one with the highest tally, the square that blocks most lines at once.
        /// </summary>
        private Board_Square Score2IJack(List<List<Board_Square>> listOfPotentialSequences)
        {
            //find the best spot to play a two eyed jack
            Board_Square result = null;
            Dictionary<Board_Square, int> bestSpot = new Dictionary<Board_Square, int>();
            foreach (List<Board_Square> sequenceScoreboard in listOfPotentialSequences)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (sequenceScoreboard[i].TokenColor == Card.TokenColor_Enum.None && !sequenceScoreboard[i].IsCorner)
                    {
                        if (!bestSpot.ContainsKey(sequenceScoreboard[i]))
                        {
                            bestSpot.Add(sequenceScoreboard[i], 0);
                        }
                        // End squares of a line weigh 1 and inner squares 2. A square in the
                        // middle of one line and at the end of another totals 3.
                        if (i == 0 || i == 4)
                        {
                            bestSpot[sequenceScoreboard[i]]++;
                        }
                        else
                        {
                            bestSpot[sequenceScoreboard[i]] += 2;
                        }
                    }
                }
            }
            // Starting at 0 with a strict > keeps the first square reached among equal tallies;
            // every tally is at least 1, so any non-empty input yields a square.
            int score = 0;
            foreach (Board_Square b in bestSpot.Keys)
            {
                if (bestSpot[b] > score)
                {
                    score = bestSpot[b];
                    result = b;
                }
            }
            return result;

        }
        /// <summary>
        /// Scans every five-square window in four directions. It keeps a window only when four
        /// squares are corners or opponent tokens and the fifth is empty and not a corner. No
        /// square may hold the scoring player's token, and fewer than two may be frozen.
        /// </summary>
        private List<List<Board_Square>> PotentialSequences(Player opponent)
        {
            //get a list of all the potential squares
            List<List<Board_Square>> result = new List<List<Board_Square>>();
            //horizontal
            for (int row = 0; row < 10; row++)
            {
                // col stops at 5 so that col + i stays within the ten columns.
                for (int col = 0; col < 6; col++)
                {
                    List<Board_Square> sequenceScoreboard = new List<Board_Square>();
                    int opponentCounter = 0;
                    int frozenCounter = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Board.BoardSquare[row, col + i].TokenColor == Player.TokenColor)
                        {
                            // Stopping early leaves the list short of five squares, which the
                            // Count check below then rejects.
                            break; //sequence is blocked
                        }
                        else
                        {
                            if (Board.BoardSquare[row, col + i].IsFrozen)
                            {
                                frozenCounter++;
                            }
                            // Corners count the same as opponent tokens, so a window with a corner
                            // needs only three opponent tokens.
                            if (Board.BoardSquare[row, col + i].IsCorner || Board.BoardSquare[row, col + i].TokenColor == opponent.TokenColor)
                            {
                                opponentCounter++;
                                sequenceScoreboard.Add(Board.BoardSquare[row, col + i]);
                            }
                            if (!Board.BoardSquare[row, col + i].IsCorner && Board.BoardSquare[row, col + i].TokenColor == Card.TokenColor_Enum.None)
                            {
                                sequenceScoreboard.Add(Board.BoardSquare[row, col + i]);
                            }
                        }
                    }
                    if (opponentCounter == 4)
                    {
                        // Four filled squares plus a count of 5 leaves one empty non-corner
                        // square. A square of any other colour is never added, so such a window
                        // fails this check.
                        if ((sequenceScoreboard.Count == 5) && frozenCounter < 2)
                        {
                            result.Add(sequenceScoreboard);
                        }
                    }

                }
            }
            //vertical
            for (int col = 0; col < 10; col++)
            {
                for (int row = 0; row < 6; row++)
                {
                    List<Board_Square> sequenceScoreboard = new List<Board_Square>();
                    int opponentCounter = 0;
                    int frozenCounter = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Board.BoardSquare[row + i, col].TokenColor == Player.TokenColor)
                        {
                            break; //sequence is blocked
                        }
                        else
                        {
                            if (Board.BoardSquare[row + i, col].IsFrozen)
                            {
                                frozenCounter++;
                            }
                            if (Board.BoardSquare[row + i, col].IsCorner || Board.BoardSquare[row + i, col].TokenColor == opponent.TokenColor)
                            {
                                opponentCounter++;
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col]);
                            }
                            if (!Board.BoardSquare[row + i, col].IsCorner && Board.BoardSquare[row + i, col].TokenColor == Card.TokenColor_Enum.None)
                            {
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col]);
                            }
                        }
                    }
                    if (opponentCounter == 4) //at least 4 corners and opponents
                    {
                        if ((sequenceScoreboard.Count == 5) && frozenCounter < 2)
                        {
                            result.Add(sequenceScoreboard);
                        }
                    }
                }
            }
            //diagonal_SE
            for (int row = 0; row < 6; row++)
            {
                // Down-right diagonals can only start in the top-left 6×6 block.
                for (int col = 0; col < 6; col++)
                {
                    List<Board_Square> sequenceScoreboard = new List<Board_Square>();
                    int opponentCounter = 0;
                    int frozenCounter = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Board.BoardSquare[row + i, col + i].TokenColor == Player.TokenColor)
                        {
                            break; //sequence is blocked
                        }
                        else
                        {
                            if (Board.BoardSquare[row + i, col + i].IsFrozen)
                            {
                                frozenCounter++;
                            }
                            if (Board.BoardSquare[row + i, col + i].IsCorner || Board.BoardSquare[row + i, col + i].TokenColor == opponent.TokenColor)
                            {
                                opponentCounter++;
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col + i]);
                            }
                            if (!Board.BoardSquare[row + i, col + i].IsCorner && Board.BoardSquare[row + i, col + i].TokenColor == Card.TokenColor_Enum.None)
                            {
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col + i]);
                            }
                        }
                    }
                    if (opponentCounter == 4) //at least 4 corners and opponents
                    {
                        if ((sequenceScoreboard.Count == 5) && frozenCounter < 2)
                        {
                            result.Add(sequenceScoreboard);
                        }
                    }
                }
            }
            //diagonal_NE
            for (int row = 0; row < 6; row++)
            {
                // Down-left diagonals start at col 4 to 9 so that col - i never drops below 0.
                for (int col = 4; col < 10; col++)
                {
                    List<Board_Square> sequenceScoreboard = new List<Board_Square>();
                    int opponentCounter = 0;
                    int frozenCounter = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        if (Board.BoardSquare[row + i, col - i].TokenColor == Player.TokenColor)
                        {
                            break; //sequence is blocked
                        }
                        else
                        {
                            if (Board.BoardSquare[row + i, col - i].IsFrozen)
                            {
                                frozenCounter++;
                            }
                            if (Board.BoardSquare[row + i, col - i].IsCorner || Board.BoardSquare[row + i, col - i].TokenColor == opponent.TokenColor)
                            {
                                opponentCounter++;
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col - i]);
                            }
                            if (!Board.BoardSquare[row + i, col - i].IsCorner && Board.BoardSquare[row + i, col - i].TokenColor == Card.TokenColor_Enum.None)
                            {
                                sequenceScoreboard.Add(Board.BoardSquare[row + i, col - i]);
                            }
                        }
                    }
                    if (opponentCounter == 4) //at least 4 corners and opponents
                    {
                        if ((sequenceScoreboard.Count == 5) && frozenCounter < 2)
                        {
                            result.Add(sequenceScoreboard);
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Moves the card to (row, col) and stores its four directional scores and their sum on
        /// that board square. Callers read AllVectorScore back from the square, so this must run
        /// right before that read.
        /// </summary>
        private void CardScorePosition(Card card, int row, int col)
        {
            card.BoardRow = row;
            card.BoardCol = col;
            Board_Square board_Square = Board.BoardSquare[row, col];
            board_Square.W_E_Score = ScoreVector(card, Board.Vector_Orientation.W_E);
            board_Square.NW_SE_Score = ScoreVector(card, Board.Vector_Orientation.NW_SE);
            board_Square.N_S_Score = ScoreVector(card, Board.Vector_Orientation.N_S);
            board_Square.NE_SW_SCore = ScoreVector(card, Board.Vector_Orientation.NE_SW);
            board_Square.AllVectorScore = board_Square.W_E_Score + board_Square.NW_SE_Score + board_Square.N_S_Score + board_Square.NE_SW_SCore;
        }

        private int ScoreVector(Card card, Board.Vector_Orientation orientation)
        {
            // Up to nine squares: four on each side of the card, clipped at the edge. A card at
            // column 2 gets columns 0 to 6 in W_E, seven squares and three windows.
            List<Board_Square> maximalSequence = MaximalVector(card, orientation);
            int score = 0;
            if (maximalSequence.Count < 5)
            {
                return 0;
            }
            //evaluate the maximal overlap
            for (int i = 0; i <= maximalSequence.Count - 5; i++) //each potential sequence
            {
                List<Board_Square> sequenceVector = new List<Board_Square>();
                //get the sequenceVector
                for (int j = i; j < i + 5; j++)
                {
                    sequenceVector.Add(maximalSequence[j]);
                }
                int total = 0;
                // PotentialSequence is given the whole maximal line, not the window, so its answer
                // is the same for every window in this loop.
                if (PotentialSequence(card, maximalSequence))
                {
                    total += OffensiveScore(sequenceVector);
                    if (total >= 1000)
                    {
                        card.IsSequence = true;
                    }
                }
                total += DefensiveScore(card, sequenceVector, maximalSequence);
                // Only the best window's total is kept.
                if (total > score)
                {
                    score = total;
                }
                int cornerCounter = 0;
                int frozenCounter = 0;
                foreach (Board_Square board_Square in sequenceVector)
                {
                    if (board_Square.IsFrozen)
                    {
                        frozenCounter++;
                    }
                    if (board_Square.IsCorner || board_Square.TokenColor == Player.TokenColor)
                    {
                        cornerCounter++;
                    }
                }
                // This counts corners and the player's tokens in the window. With four of them and
                // at most one frozen, a player-coloured card completes the line, and 1001 is
                // returned at once, above OffensiveScore's 1000.
                if (cornerCounter == 4 && frozenCounter < 2 && card.TokenColor == Player.TokenColor)
                {
                    card.IsSequence = true;
                    return 1001;
                }
                // A window with three such squares adds 10 when a two-eyed jack is in hand. It is
                // added after the max check, so it raises the bar for later windows too.
                if (cornerCounter == 3 && Player.TwoEyedJackCount() > 0)
                {
                    score += 10;
                }
            }
            return score;
        }
        /// <summary>
        /// True when every token in the window has the same colour as the given square and at most
        /// one of them is frozen, meaning that colour could still fill the window.
        /// </summary>
        private bool PotentialSequenceDefensive(Board_Square board_Square, List<Board_Square> sequenceVector)
        {
            bool result = true;
            int frozenCounter = 0;
            foreach (Board_Square bs in sequenceVector)
            {
                if (bs.TokenColor != Card.TokenColor_Enum.None)
                {
                    if (bs.TokenColor != board_Square.TokenColor)
                    {
                        result = false;
                        break;
                    }
                    if (bs.IsFrozen)
                    {
                        frozenCounter++;
                    }
                }
            }
            // Two or more frozen tokens rule the window out, the same fewer-than-two limit the
            // other checks use.
            if (frozenCounter > 1)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Finds the card's square on the maximal line and counts the unbroken run of empty or
        /// own-token squares through it; five or more means a line can still be made there.
        /// </summary>
        private bool PotentialSequence(Card card, List<Board_Square> maximalBSList)
        {
            int positionIndex = -1;
            // A regular card anchors on the first square it matches on the line.
            if (card.Face != Card.CardType_Enum.TwoEyedJack)
            {
                for (int i = 0; i < maximalBSList.Count; i++)
                {
                    if (card.Match(maximalBSList[i]))
                    {
                        positionIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // Two-eyed jacks anchor on the last empty square. cornerCounter counts corners and
                // own tokens, and tokenCounter counts corners and other-colour tokens.
                int cornerCounter = 0;
                int tokenCounter = 0;
                for (int i = 0; i < maximalBSList.Count; i++)
                {
                    Board_Square board_Square = maximalBSList[i];
                    if (board_Square.TokenColor == Card.TokenColor_Enum.None)
                    {
                        positionIndex = i;
                    }
                    else
                    {
                        if (board_Square.IsCorner)
                        {
                            cornerCounter++;
                            tokenCounter++;
                        }
                        else if (board_Square.TokenColor == Player.TokenColor)
                        {
                            cornerCounter++;
                        }
                        else
                        {
                            tokenCounter++;
                        }
                    }
                }
                // The jack's line is rejected unless it has at least four corners or own tokens,
                // or at least five corners or foreign tokens.
                if (cornerCounter < 4 && tokenCounter < 5)
                {
                    return false;
                }
            }
            // counter starts at 1 for the anchor square. Anchor at index 4 with indices 2 to 6
            // empty or own and foreign tokens at 1 and 7 gives 1 + 2 + 2 = 5, which passes.
            int counter = 1;
            //go left
            if (positionIndex > -1)
            {
                int i = positionIndex - 1;
                while (i > -1 && (maximalBSList[i].TokenColor == Card.TokenColor_Enum.None || maximalBSList[i].TokenColor == Player.TokenColor))
                {
                    counter++;
                    i--;
                }
                //go right
                i = positionIndex + 1;
                while (i < maximalBSList.Count && (maximalBSList[i].TokenColor == Card.TokenColor_Enum.None || maximalBSList[i].TokenColor == Player.TokenColor))
                {
                    counter++;
                    i++;
                }
            }
            // When no anchor was found, counter stays 1 and the line is rejected.
            if (counter >= 5)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns the card's square with up to four squares on each side along the given
        /// direction. The card's square is flagged IsAnchor, and the flag is cleared on neighbours
        /// as they are gathered.
        /// </summary>
        public List<Board_Square> MaximalVector(Card card, Board.Vector_Orientation orientation)
        {

            List<Board_Square> result = new List<Board_Square>();
            int row = card.BoardRow;
            int col = card.BoardCol;
            Board.BoardSquare[card.BoardRow, card.BoardCol].IsAnchor = true; //prevents the card from messing itself up
            switch (orientation)
            {
                case Board.Vector_Orientation.W_E:
                    // A card at column 2 starts at column 0, giving columns 0 and 1, the card at
                    // 2, then 3 to 6.
                    col = col - 4;
                    if (col < 0)
                    {
                        col = 0;
                    }
                    while (col != card.BoardCol)//go left
                    {
                        // Clearing the flag removes any left on a neighbour by an earlier call, so
                        // OffensiveScore skips only the current card's square.
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        col++;
                    }
                    result.Add(Board.BoardSquare[card.BoardRow, card.BoardCol]);
                    int keepcol = card.BoardCol + 4;
                    col = card.BoardCol + 1;
                    // result.Count < 10 never limits, since at most nine squares are gathered; the
                    // column bounds end the walk.
                    while (result.Count < 10 && col <= keepcol && col < 10)
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        col++;
                    }
                    break;
                case Board.Vector_Orientation.NW_SE:
                    row = card.BoardRow - 4;
                    col = card.BoardCol - 4;
                    // Both coordinates step together so the start stays on the card's diagonal. A
                    // card at (1,3) starts at (-3,-1) and is moved to (0,2).
                    while (col < 0 || row < 0)
                    {
                        row++;
                        col++;
                    }
                    // row and col reach the card's square on the same step, so either test ends
                    // the loop.
                    while (row != card.BoardRow && col != card.BoardCol)
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                        col++;
                    }
                    result.Add(Board.BoardSquare[card.BoardRow, card.BoardCol]);
                    int keeprow = card.BoardRow + 4;
                    int keepcol2 = card.BoardCol + 4;
                    row = card.BoardRow + 1;
                    col = card.BoardCol + 1;
                    while (result.Count < 10 && row < 10 && col < 10 && row <= keeprow && col <= keepcol2)
                    {
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                        col++;
                    }
                    break;
                case Board.Vector_Orientation.NE_SW:
                    row = card.BoardRow - 4;
                    col = card.BoardCol + 4;
                    // A card at (2,8) starts at (-2,12) and is stepped to (1,9).
                    while (row < 0 || col > 9)
                    {
                        row++;
                        col--;
                    }
                    while (row != card.BoardRow && col != card.BoardCol)
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                        col--;
                    }
                    result.Add(Board.BoardSquare[card.BoardRow, card.BoardCol]);
                    // keeprow2 and keepcol3 are exclusive limits, so this side also reaches at
                    // most four squares past the card.
                    int keeprow2 = card.BoardRow + 5;
                    int keepcol3 = card.BoardCol - 5;
                    row = card.BoardRow + 1;
                    col = card.BoardCol - 1;
                    while (result.Count < 10 && row <= 9 && row < keeprow2 && col >= 0 && col > keepcol3)
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                        col--;
                    }
                    break;
                case Board.Vector_Orientation.N_S:
                    row = row - 4;
                    if (row < 0)
                    {
                        row = 0;
                    }
                    while (row != card.BoardRow)               //go up
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                    }
                    result.Add(Board.BoardSquare[card.BoardRow, card.BoardCol]);
                    // keeprow3 is exclusive, so at most four squares below the card are added.
                    int keeprow3 = card.BoardRow + 5;
                    row = card.BoardRow + 1;
                    while (result.Count < 10 && row <= 9 && row < keeprow3)          //go down
                    {
                        Board.BoardSquare[row, col].IsAnchor = false;
                        result.Add(Board.BoardSquare[row, col]);
                        row++;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Scores how much placing the card in this window blocks other colours. Each side of the
        /// card's square is walked outward until the player's own token cuts it off.
        /// </summary>
        private int DefensiveScore(Card card, List<Board_Square> sequenceVector, List<Board_Square> maximalSequence)
        {
            int positionIndex = -1;
            // Without a square the card matches in this window, the window gives no defensive
            // value.
            for (int i = 0; i < sequenceVector.Count; i++)
            {
                if (card.Match((sequenceVector[i])))
                {
                    positionIndex = i;
                    break;
                }
            }
            if (positionIndex > -1)
            {
                int total = 0;
                int tempTotal = 0;

                //go left
                int counter = positionIndex - 1;
                int oppPower = 0;
                while (counter > -1)
                {
                    if (sequenceVector[counter].TokenColor == Card.TokenColor_Enum.None)
                    {
                        // Each empty square costs a point; a player's token ends the walk on that
                        // side, since that side is already cut.
                        total--;
                    }
                    else if (sequenceVector[counter].TokenColor == Player.TokenColor)
                    {
                        break; //can't block it;
                    }
                    else
                    {
                        oppPower++;
                        // 10 is added only when that token's colour could still fill the window by
                        // itself.
                        if (PotentialSequenceDefensive(sequenceVector[counter], sequenceVector))
                        {
                            total += 10; //need to block it
                        }
                    }
                    counter--;
                }
                //go right
                counter = positionIndex + 1;
                while (counter < sequenceVector.Count)
                {
                    if (sequenceVector[counter].TokenColor == Card.TokenColor_Enum.None)
                    {
                        tempTotal--;
                    }
                    else if (sequenceVector[counter].TokenColor == Player.TokenColor)
                    {
                        break; //can't block it;
                    }
                    else
                    {
                        oppPower++;
                        if (PotentialSequenceDefensive(sequenceVector[counter], sequenceVector))
                        {
                            tempTotal += 10;
                        }
                    }
                    counter++;
                }
                // Both sides are summed before clamping, so empty squares on one side can cancel
                // blocking credit from the other.
                total += tempTotal;
                if (total < 0)
                {
                    total = 0;
                }
                // For [opp, opp, card, opp, opp] in one unfrozen colour: 20 + 20 = 40, then 4 × 2
                // = 8 and 15 more, giving 63.
                total += oppPower * 2;
                if (oppPower >= 4)
                {
                    total += 15;
                }
                return total;
            }
            return 0;
        }

        /// <summary>
        /// Scores the window as a line the player could build. Any foreign token gives 0; four own
        /// tokens with at most one frozen gives 1000. Otherwise the score grows with own tokens,
        /// corners and hand cards that match open squares.
        /// </summary>
        private int OffensiveScore(List<Board_Square> sequenceVector)
        {
            int score = 0;
            int cornerCounter = 0;
            int frozenTokenCounter = 0;
            List<Card> handToScore;
            foreach (Board_Square bs in sequenceVector)
            {
                // Any token not the player's makes the window useless for offence.
                if (bs.TokenColor != Card.TokenColor_Enum.None && bs.TokenColor != Player.TokenColor)
                {
                    return 0;
                }
                if (bs.Status == Card.SquareStatus_Enum.Token)
                {
                    if (bs.TokenColor == Player.TokenColor)
                    {
                        if (bs.IsFrozen)
                        {
                            frozenTokenCounter++;
                        }
                        // cornerCounter counts the player's tokens here, each also worth 10.
                        cornerCounter++;
                        score += 10;
                    }
                    else
                    {
                        return 0; //opponent owns it
                    }
                }
                if (bs.IsCorner)
                {
                    score += 5;
                }
            }
            // Four own tokens with at most one frozen means placing this card completes the line.
            if (cornerCounter >= 4 && frozenTokenCounter < 2)
            {
                return 1000;
            }
            // Three or more frozen own tokens take 10 each back off.
            if (frozenTokenCounter > 2)
            {
                score -= frozenTokenCounter * 10;
            }
            score += cornerCounter * 2; //this value must be less than the diagonal

            //look for an opening
            handToScore = new List<Card>();
            // Other hand cards except two-eyed jacks add 5 for each open square they match. The
            // anchor square is skipped so the rated card's own spot is not counted twice. Two own
            // tokens, one corner and one such match give 20 + 5 + 4 + 5 = 34.
            foreach (Card c in Player.Hand.Where(c => !c.IsAnchor))
            {
                if (c.Face != Card.CardType_Enum.TwoEyedJack)
                {
                    handToScore.Add(c.Clone());
                }
            }
            while (handToScore.Count > 0)
            {
                Card card = handToScore[0];
                foreach (Board_Square bs in sequenceVector)
                {
                    if (bs.Status == Card.SquareStatus_Enum.Open && !bs.IsAnchor && card.Match(bs))
                    {
                        score += 5;
                    }
                }
                handToScore.RemoveAt(0);
            }
            return score;
        }
    }
}
