/*
 * Builds and manages a 104-card draw pile made of two identical 52-card sets. In these sets, jacks
 * appear only as two-eyed jacks in diamonds and clubs and one-eyed jacks in spades and hearts.
 * Cards are added in a fixed order and stay in that order until Shuffle is called, because the
 * constructor does not shuffle. Deal takes cards from the end of the Cards list and records each
 * one in Discard_Cards, and Deal7 builds a hand by calling Deal seven times. Game uses Deal7 for
 * the opening hands and Deal for each later draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SequenceEngine
{
  public class Deck
  {
    /// <summary>
    /// Created once with the deck and reused by every Shuffle call.
    /// </summary>
    private Random rnd = new Random();
    /// <summary>
    /// Undealt cards; the last element is the top of the pile, which Deal takes next.
    /// </summary>
    public List<Card> Cards { get; set; } = new List<Card>();
    /// <summary>
    /// Every dealt card is appended here, so while only Deal moves cards, Cards.Count plus
    /// Discard_Cards.Count stays 104.
    /// </summary>
    public List<Card> Discard_Cards { get; set; } = new List<Card>();
    /// <summary>
    /// Uses 2 sets of dealt cards to create a 104 card deck
    /// </summary>
    public Deck()
    {
      // Two calls give 2 × 52 = 104 cards, so each face and suit appears twice, which is why
      // Player.RemoveCard removes only one matching copy.
      AddCardSet();
      AddCardSet();
    }
    /// <summary>
    /// Adds one 52 card set to the deck.
    /// </summary>
    private void AddCardSet()
    {
      //Diamonds
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ace));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Two));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Three));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Four));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Five));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Six));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Seven));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Eight));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Nine));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Ten));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.Queen));
      // Diamonds and clubs carry a TwoEyedJack in the jack slot while spades and hearts carry a
      // OneEyedJack, giving two of each per set and four of each in the deck.
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.TwoEyedJack));
      this.Cards.Add(new Card(Card.SuitType_Enum.Diamonds, Card.CardType_Enum.King));

      //Spades
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ace));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Two));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Three));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Four));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Five));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Six));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Seven));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Eight));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Nine));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Ten));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.Queen));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.OneEyedJack));
      this.Cards.Add(new Card(Card.SuitType_Enum.Spades, Card.CardType_Enum.King));

      //Hearts
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ace));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Two));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Three));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Four));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Five));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Six));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Seven));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Eight));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Nine));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Ten));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.Queen));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.OneEyedJack));
      this.Cards.Add(new Card(Card.SuitType_Enum.Hearts, Card.CardType_Enum.King));

      //Clubs
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ace));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Two));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Three));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Four));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Five));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Six));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Seven));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Eight));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Nine));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Ten));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.Queen));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.TwoEyedJack));
      this.Cards.Add(new Card(Card.SuitType_Enum.Clubs, Card.CardType_Enum.King));
    }
    /// <summary>
    /// Moves each card to a new list in a random order - no duplicates.
    /// </summary>
    public void Shuffle()
    {
      List<Card> shuffled = new List<Card>();
      while (Cards.Count > 0)
      {
        // Picking only from cards still left means no card is picked twice, and the loop ends
        // after exactly the starting count of picks, 104 for a full deck.
        int index = rnd.Next(Cards.Count);  // from 0..Cards.Count - 1
        Card cardToMove = Cards[index];
        Cards.RemoveAt(index);
        shuffled.Add(cardToMove);
      }
      // The list is replaced rather than reordered in place, so any earlier reference to the old
      // Cards list now sees it emptied.
      Cards = shuffled;
    }
    /// <summary>
    /// Remove the top card from the deck, add to discard pile
    /// </summary>
    /// <returns></returns>
    public Card Deal()
    {
      // The top card is the last element, so removal needs no shifting; on an empty deck the index
      // is -1 and the indexer throws ArgumentOutOfRangeException.
      int index = Cards.Count - 1;
      Card card = Cards[index];
      this.Cards.RemoveAt(index);
      this.Discard_Cards.Add(card);
      return card;
    }
    /// <summary>
    /// Returned cards still have TokenColor None; StartPlay assigns each player's color to the
    /// hand. With fewer than 7 cards left, Deal throws partway through, after the earlier cards
    /// have already moved to Discard_Cards.
    /// </summary>
    public List<Card> Deal7()
    {
      List<Card> hand = new List<Card>();
      for (int i = 0; i < 7; i++)
      {
        // The first card added is the one at the end of Cards, so the hand lists cards in reverse
        // pile order.
        hand.Add(Deal());
      }
      return hand;
    }
  }
}
