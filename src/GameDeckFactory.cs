/*
 * Builds fresh Deck objects of fixed card sets: GetDeck pairs every suit in suits with every given
 * value, so the standard deck holds 4 × 13 = 52 cards and the euchre deck 4 × 6 = 24. Each call
 * returns a new Deck, so callers never share one.
 */
using UnityEngine;

public class GameDeckFactory : Object {
    private static GameDeckFactory instance;
    private readonly string[] suits = { "C", "D", "H", "S" };

    public GameDeckFactory() {
        instance = this;
    }

    public static GameDeckFactory GetInstance() {
        if (instance == null) {
            // The constructor stores itself in instance, so the result of new need not be kept;
            // any later construction replaces the shared instance.
            new GameDeckFactory();
        }
        return instance;
    }

    private Deck GetDeck(int[] values) {
        Deck deck = new Deck();
        foreach (string suit in suits) {
            foreach (int value in values) {
                deck.Add(new Card(suit, value));
            }
        }
        return deck;
    }

    public Deck GetStandardDeck() {
        return GetDeck(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 });
    }

    public Deck GetEuchreDeck() {
        return GetDeck(new int[] { 1, 9, 10, 11, 12, 13 });
    }

    /// <summary>
    /// The jokers are J0 and J1, the two joker cells of the sprite sheet.
    /// </summary>
    public Deck GetStandardDeckWithJokers() {
        Deck deck = GetStandardDeck();
        // Adds two jokers to the 52, giving 54.
        deck.Add(new Card("J", 0));
        deck.Add(new Card("J", 1));
        return deck;
    }

    public Deck GetEmptyDeck() {
        return new Deck();
    }

    public Deck GetSingleCardDeck() {
        Deck deck = new Deck();
        deck.Add(new Card("S", 1));
        return deck;
    }

    public Deck GetTwoCardDeck() {
        Deck deck = GetSingleCardDeck();
        deck.Add(new Card("H", 1));
        return deck;
    }
}
