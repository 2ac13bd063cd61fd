using System;
using System.Collections.Generic;
using System.Linq;

namespace SequenceEngine
{
  /// <summary>
  /// Holds one player's hand, token color and the card chosen by the scoring.
  /// </summary>
  public class Player
  {
    public Card BestCard { get; set; }
    public Card RecommendedBestCard { get; set; }
    public Card DealtCard { get; set; }
    public List<Card> Hand { get; set; } = new List<Card>();
    public Card.TokenColor_Enum TokenColor { get; set; }
    public int SequenceCount { get; set; } = 0;
    public bool ShowHints { get; set; } = false;
    public Player() { }
    /// <summary>
    /// new Player() binds to the parameterless constructor, so this one runs only with an explicit
    /// argument.
    /// </summary>
    public Player(bool Assist = false) { this.ShowHints = Assist; }
    /// <summary>
    /// Add the newly dealt card to hand
    /// </summary>
    /// <param name="card"></param>
    public string Draw(Card card)
    {
      // Every drawn card takes this player's token color, replacing the color it had.
      card.TokenColor = this.TokenColor;
      this.DealtCard = card;
      this.Hand.Add(card);
      return ShowHints ? $"Draw {card.ToString(false)}" + Environment.NewLine : string.Empty;
    }
    /// <summary>
    /// Selects the best card of the hand by its scores.
    /// </summary>
    /// <param name="hand"></param>
    internal void TopCardScore(List<Card> hand)
    {
      int topScore = 0;
      BestCard = null;
      foreach (Card card in hand)
      {
        // A score of -1 or 900 ends the search. That card becomes the choice, its score is reset
        // to 0, and the ranking pass below is skipped.
        if (card.SequenceScore == -1 || card.SequenceScore == 900)
        {
          card.SequenceScore = 0; // Discard the play Card, this is handled now
          this.BestCard = this.RecommendedBestCard = card;
          // The lookup searches this.Hand, not the hand argument. A matching card gets 800 added
          // to its score.
          Card changedCard = this.CardIsInHand(card.ReplaceFaceBy1IJack, card.ReplaceBySuit1IJack);
          if (changedCard != null)
          {
            changedCard.SequenceScore += 800;
            this.BestCard = this.RecommendedBestCard = card;
          }
          return;
        }
      }

      // The highest SequenceScore wins, and a tie goes only to a strictly larger AllVectorScore,
      // so the earlier card keeps the tie. topScore starts at 0, so an empty hand or all-negative
      // scores leaves BestCard null.
      foreach (Card card in hand)
      {
        if (card.SequenceScore >= topScore)
        {
          if ((card.SequenceScore == topScore) && (BestCard != null))
          {
            if (card.AllVectorScore > BestCard.AllVectorScore)
            {
              this.BestCard = this.RecommendedBestCard = card;
            }
          }
          else
          {
            topScore = card.SequenceScore;
            this.BestCard = this.RecommendedBestCard = card;
          }
        }
      }
    }

    private Card CardIsInHand(Card.CardType_Enum replaceFaceBy1IJack, Card.SuitType_Enum replaceBySuit1IJack)
    {
      foreach (Card card in Hand)
      {
        if (card.Suit == replaceBySuit1IJack && card.Face == replaceFaceBy1IJack)
        {
          return card;
        }
      }
      return null;
    }
    /// <summary>
    /// Just a count, not used in the game play at this time. Can be used to give a hint.
    /// </summary>
    /// <returns></returns>
    internal int TwoEyedJackCount()
    {
      return Hand.Where(c => c.Face == Card.CardType_Enum.TwoEyedJack).Count();
    }
    /// <summary>
    /// First, remove 1 instance of a duplicate card. If a suited match, remove that card. If you cannot play it, you 
    /// must change it out.
    /// </summary>
    /// <param name="bestCard"></param>
    internal void RemoveCard(Card bestCard)
    {
      // Only the first face-and-suit match is dropped, so of two copies one stays. With no match,
      // the contents are unchanged. Hand always becomes a new list.
      List<Card> newHand = new List<Card>();
      bool foundDuplicateCard = false;
      foreach (Card card in Hand)
      {
        if (card.Face == bestCard.Face && card.Suit == bestCard.Suit)
        {
          if (foundDuplicateCard)    // Re-add the second match
          {
            newHand.Add(card);
          }
          foundDuplicateCard = true;  // Don't copy the first match
        }
        else
        {
          newHand.Add(card);
        }
      }
      this.Hand = newHand;
    }
    public void SortCards(string sortMethod)
    {
      if (sortMethod == "...random")
      {
        // This works itself out
      }
      else
      {
        List<Card> sorted = new List<Card>();

        if (sortMethod == "...best card")
        {
          while (this.Hand.Count > 0)
          {
            int best = int.MinValue;
            int selectedIndx = -1;
            for (int i = 0; i < this.Hand.Count; i++)
            {
              // >= picks the last of equal scores. For example, scores 5, 3, 5 sort as third,
              // first, second.
              if (this.Hand[i].SequenceScore >= best)
              {
                best = this.Hand[i].SequenceScore;
                selectedIndx = i;
              }
            }
            sorted.Add(this.Hand[selectedIndx]);
            this.Hand.RemoveAt(selectedIndx);
          }
          this.Hand = sorted;
        }
        else
        {
          // Groups cards as Hearts, Spades, Diamonds, Clubs, keeping the original order within
          // each suit. A card whose suit is None is not copied into the result.
          sorted = SelectSuit(sorted, Card.SuitType_Enum.Hearts);
          sorted = SelectSuit(sorted, Card.SuitType_Enum.Spades);
          sorted = SelectSuit(sorted, Card.SuitType_Enum.Diamonds);
          this.Hand = SelectSuit(sorted, Card.SuitType_Enum.Clubs);
        }
      }
    }

    private List<Card> SelectSuit(List<Card> cardsToSort, Card.SuitType_Enum suit)
    {
      // Appends to the list passed in and returns that same list.
      foreach (var item in this.Hand.Where(c => c.Suit == suit))
      {
        cardsToSort.Add(item);
      }
      return cardsToSort;
    }
  }
}
