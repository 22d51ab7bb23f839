/*
 * Deals a 52-card deck into a ring on the field, one card at a time. Start waits for a Deck-tagged
 * object, and Deal moves it above the ring and starts DealCards. DealCards registers as the deck's
 * observer and requests a private draw far off-screen. OnCardSpawn stops dealing on a null card,
 * ignores cards this instance doesn't own, and claims owned cards. Once authority arrives,
 * WaitForAuthority places the card in the next ring slot and sets cardSpawned so the next draw can
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class KingsCup : MonoBehaviour, IDeckObserver
{
    GameObject deck;
    GameObject card;
    bool cardSpawned;
    bool continueDealing;
    int numberOfCardsInDeck;
    float cardRotation;
    float circleRadius;
    int iterator;

    // Use this for initialization
    void Start()
    {
        numberOfCardsInDeck = 52;
        // 360/52 is about 6.92 degrees per slot, so the ring closes after a full deck.
        cardRotation = 360f/numberOfCardsInDeck;
        circleRadius = 1.85f;
        iterator = 0;
        StartCoroutine("WaitForDeckSpawn");
    }

    IEnumerator WaitForDeckSpawn()
    {
        yield return new WaitUntil(() => GameObject.FindGameObjectWithTag("Deck") != null);
        Deal();
    }


    public void Deal()
    {
        deck = GameObject.FindGameObjectWithTag("Deck");
        Player.ClaimAuthority(deck);
        deck.transform.position = new Vector3(0, 3.5f);
        // An empty deck ends dealing here, after the deck has already been moved.
        if (deck.GetComponent<GameDeck>().state == GameDeck.States.EMPTY) return;
        
        continueDealing = true;
        StartCoroutine(DealCards(numberOfCardsInDeck));
    }

    IEnumerator DealCards(int numCards)
    {
        for (int i = 0; i < numCards && continueDealing; i++)
        {
            cardSpawned = false;
            deck.GetComponent<GameDeck>().Register(this);
            deck.GetComponent<GameDeck>().PerformDrawPrivateCardAtPosition(new Vector3(0, 1000, 0));
            // Resumes when WaitForAuthority sets cardSpawned, or when a null card sets
            // continueDealing false.
            yield return new WaitUntil(() => (cardSpawned || !continueDealing));
        }
    }

    Vector3 GetNextPosition(int cardNum)
    {
        // Sine for x and cosine for y put slot 0 at the top and go clockwise; for example, slot 13
        // is at 90 degrees, giving (1.85, 0).
        float x = circleRadius * Mathf.Sin( Mathf.Deg2Rad * cardRotation * cardNum);
        float y = circleRadius * Mathf.Cos( Mathf.Deg2Rad * cardRotation * cardNum);
        Debug.LogWarning("For Card: "+ cardNum + " pos: " + x + " " + y);
        return new Vector3(x, y, 0);
    }
    
    public void OnCardSpawn(GameObject card)
    {
        if (card == null)
        {
            deck.GetComponent<GameDeck>().UnRegister(this);
            continueDealing = false;
            return;
        }
        if (!card.GetComponent<NetworkLock>().Owned())
        {
            //This instance hasn't grabbed a card, different player is dealing.
            return;
        }
        
        deck.GetComponent<GameDeck>().UnRegister(this);
        this.card = card;
        Player.ClaimAuthority(card);
        StartCoroutine(WaitForAuthority(card));
    }

    void ToField(GameObject obj, int cardNumber)
    {
        //addToField scripts
        //get next position and use positionOfCard
        obj.transform.position = GetNextPosition(cardNumber);
        // A negative z angle turns the card clockwise by its slot angle, in line with its place on
        // the ring.
        obj.transform.rotation = Quaternion.Euler(0, 0, -cardRotation * cardNumber);
        obj.GetComponent<GameCard>().sortingLayerName = "Field";
        obj.GetComponent<GameCard>().sortingOrder = FieldSort.field.fieldSortingOrder;
    }

    IEnumerator WaitForAuthority(GameObject card)
    {
        yield return new WaitUntil(() => card.GetComponent<NetworkIdentity>().hasAuthority);
        //This instance has control of the card to spawn
        this.card.GetComponent<GameCard>().ownership.Claim();
        if (card.GetComponent<GameCard>().ownership.Owned())
        {
            ToField(this.card, iterator);
            // iterator advances only when a card is placed, so no slot is skipped.
            iterator++;
        }
        card.GetComponent<GameCard>().ownership.Release();
        cardSpawned = true;
    
    }
}
