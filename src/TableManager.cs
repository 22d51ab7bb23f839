/*
 * Creates a deck at the configured position and a hand when the scene starts.
 */
using UnityEngine;

public class TableManager : MonoBehaviour
{
    public Deck deck;
    public Hand hand;
    public Vector3 deckPos;

    // Use this for initialization
    void Start()
    {
        Instantiate(deck, deckPos, Quaternion.identity);
        Instantiate(hand);
    }
}
