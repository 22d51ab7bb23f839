using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws come out in random order, so the deck needs no separate shuffle.
/// </summary>
public class Deck : Object, DeckInterface {
    private List<Card> cards = new List<Card>();

    public bool IsEmpty() {
        return cards.Count == 0;
    }

    public Card Draw() {
        if (IsEmpty()) {
            return null;
        }
        int index = Random.Range(0, cards.Count);
        Card card = cards[index];
        cards.RemoveAt(index);
        return card;
    }

    public void Add(Card card) {
        cards.Add(card);
    }
}
