namespace SequenceEngine
{
  /// <summary>
  /// A playing card that also carries its board position, scores and token color.
  /// </summary>
  public class Card
  {
    public enum SuitType_Enum
    {
      Spades = 0,
      Hearts = 1,
      Clubs = 2,
      Diamonds = 3,
      None = 4
    }
    public enum CardType_Enum
    {
      Ace = 0,
      Two = 1,
      Three = 2,
      Four = 3,
      Five = 4,
      Six = 5,
      Seven = 6,
      Eight = 7,
      Nine = 8,
      Ten = 9,
      OneEyedJack = 10,
      TwoEyedJack = 11,
      Queen = 12,
      King = 13,
      Open = 14
    }
    public enum TokenColor_Enum
    {
      Green = 0,
      Blue = 1,
      Red = 2,
      None = 3
    }
    public enum SquareStatus_Enum
    {
      Open = 0,
      Token = 1
    }
    public CardType_Enum Face { get; set; }
    public SuitType_Enum Suit { get; set; }
    public int BoardRow { get; set; }
    public int BoardCol { get; set; }
    public bool IsSequence { get; set; }
    public int SequenceScore { get; set; }
    /// <summary>
    /// Score in all the vectors
    /// </summary>
    public int AllVectorScore { get; internal set; }
    public int BoardPosition { get; set; }
    public TokenColor_Enum TokenColor { get; set; }

    /// <summary>
    /// This means when a player runs out of contiguous board cards to use, the player cannot play because no
    /// open spots exist in the tagget contiguous area. The flag marks that square the next time.
    /// </summary>
    public bool IsAnchor { get; set; }

    public CardType_Enum ReplaceFaceBy1IJack { get; set; }
    public SuitType_Enum ReplaceBySuit1IJack { get; set; }
    /// <param name="suit"></param>
    /// <param name="face"></param>
    public Card(SuitType_Enum suit, CardType_Enum face)
    {
      this.Suit = suit;
      this.Face = face;
      this.TokenColor = TokenColor_Enum.None;
      this.IsSequence = false;
      this.IsAnchor = false;
    }
    /// <summary>
    /// Copies the face, suit, board position and scores of the Card object.
    /// </summary>
    /// <returns></returns>
    public Card Clone()
    {
      // TokenColor, IsAnchor and the one-eyed jack replacement fields are not copied. The clone
      // keeps the constructor values None and false, and each enum's zero value.
      Card objectClone = new Card(this.Suit, this.Face); // shallow clone
      objectClone.Face = this.Face;
      objectClone.BoardRow = this.BoardRow;
      objectClone.BoardCol = this.BoardCol;
      objectClone.IsSequence = this.IsSequence;
      objectClone.SequenceScore = this.SequenceScore;
      objectClone.AllVectorScore = this.AllVectorScore;
      objectClone.BoardPosition = this.BoardPosition;
      objectClone.Suit = this.Suit;
      return objectClone;
    }

    public string ToString(bool Assist = false, bool ShowScore = false)
    {
      // Diamonds is the fallback, so Suit None also shows ♦.
      string suitSymbol = "♦";
      if (Suit == SuitType_Enum.Clubs)
      {
        suitSymbol = "♣";
      }
      else if (Suit == SuitType_Enum.Spades)
      {
        suitSymbol = "♠";
      }
      else if (Suit == SuitType_Enum.Hearts)
      {
        // A heart followed by the emoji variation selector, which makes two chars.
        suitSymbol = "❤\uFE0F";
      }
      string cardName = this.Face.ToString() + " " + suitSymbol;
      // Keeps the first 7 chars and the last char; for example, "TwoEyedJack ♣" becomes "TwoEyed
      // ♣".
      if (cardName.StartsWith("OneE") || cardName.StartsWith("TwoE"))
      {
        cardName = cardName.Substring(0, 7) + " " + cardName.Substring(cardName.Length - 1);
      }
      // Assist appends the board coordinates, as in "Ten ♠ (3,4) ", and the score is added only
      // with ShowScore.
      return Assist ? cardName + " (" + this.BoardRow + "," + this.BoardCol + ") " +
        ((ShowScore) ? this.SequenceScore.ToString() : "") : cardName;
    }
    /// <summary>
    /// Used to replace an open board card.
    /// </summary>
    /// <param name="bs"></param>
    /// <returns></returns>
    public bool Match(Board_Square bs)
    {
      return this.Face == bs.Face && this.Suit == bs.Suit;
    }
    public bool Match(Card card)
    {
      // A null card compares unequal instead of throwing.
      if (card == null) return false;
      return this.Face == card.Face && this.Suit == card.Suit;
    }
  }
}
