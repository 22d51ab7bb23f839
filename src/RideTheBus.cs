using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Deals 15 cards face up into a pyramid. It observes the deck for each card and does not draw the
/// next until the previous one is placed.
/// </summary>
public class RideTheBus : MonoBehaviour, IDeckObserver
{
    private GameObject deck;
    private GameObject card;

    private bool cardSpawned;
    private bool continueDealing;

    private int iterator;
    private int numberOfCardsInDeck;

    private Vector3[] positions;

    // Use this for initialization
    void Start()
    {
        iterator = 0;
        numberOfCardsInDeck = 52;
        initializePyramid();
        // The deck may be spawned over the network after this object starts, so dealing waits
        // until a "Deck"-tagged object exists.
        StartCoroutine("WaitForDeckSpawn");
    }

    IEnumerator WaitForDeckSpawn()
    {
        yield return new WaitUntil(() => GameObject.FindGameObjectWithTag("Deck") != null);
        Deal();
    }


    private void initializePyramid()
    {
        // Rows hold 5, 4, 3, 2 and 1 cards from bottom to top. Each row is 1.35 higher than the
        // one below (-2.5 + 1.35 = -1.15) and shifted half a step of 1 along x.
        positions = new Vector3[15];
        positions[0] = new Vector3(-2f, -2.5f, 0);
        positions[1] = new Vector3(-1f, -2.5f, 0);
        positions[2] = new Vector3(0f, -2.5f, 0);
        positions[3] = new Vector3(1f, -2.5f, 0);
        positions[4] = new Vector3(2f, -2.5f, 0);
        positions[5] = new Vector3(-1.5f, -1.15f, 0);
        positions[6] = new Vector3(-.5f, -1.15f, 0);
        positions[7] = new Vector3(.5f, -1.15f, 0);
        positions[8] = new Vector3(1.5f, -1.15f, 0);
        positions[9] = new Vector3(-1f, .2f, 0);
        positions[10] = new Vector3(0f, .2f, 0);
        positions[11] = new Vector3(1f, .2f, 0);
        positions[12] = new Vector3(-.5f, 1.55f, 0);
        positions[13] = new Vector3(.5f, 1.55f, 0);
        positions[14] = new Vector3(0f, 2.9f, 0);
    }


    public void Deal()
    {
        deck = GameObject.FindGameObjectWithTag("Deck");
        // Authority over the deck is claimed before the deck is moved or drawn from.
        Player.ClaimAuthority(deck);
        deck.transform.position = new Vector3(-1.947f, 3.55f, 0);
        // An empty deck deals nothing, so continueDealing stays unset.
        if (deck.GetComponent<GameDeck>().state == GameDeck.States.EMPTY)
        {
            return;
        }

        continueDealing = true;
        StartCoroutine(DealCards(15));
    }

    IEnumerator DealCards(int numCards)
    {
        // Stops early when OnCardSpawn reports no card. Registering before the draw makes sure the
        // spawn notification reaches this observer.
        for (int i = 0; i < numCards && continueDealing; i++)
        {
            cardSpawned = false;
            deck.GetComponent<GameDeck>().Register(this);
            // Set the card's position to a position off-screen. Since the cards are flipped face down, and face down cards are never shown to other players, this works fine. 
            deck.GetComponent<GameDeck>().PerformDrawPrivateCardAtPosition(new Vector3(0, 1000, 0));

            /* Wait until the card is spawned, since the position of the card needs to be changed
             * either manually or with server approval.
             */
            yield return new WaitUntil(() => cardSpawned || !continueDealing);
        }
    }

    private Vector3 GetNextPosition(int cardNum)
    {
        return positions[cardNum];
    }

    //Override the observer stuff and get the card that was spawned.
    public void OnCardSpawn(GameObject card)
    {
        // A null card means the deck had nothing to give, which ends dealing.
        if (card == null)
        {
            deck.GetComponent<GameDeck>().UnRegister(this);
            continueDealing = false;
            return;
        }

        // Spawns not owned through NetworkLock are ignored, and this stays registered to wait for
        // its own card.
        if (!card.GetComponent<NetworkLock>().Owned())
        {
            return;
        }

        // Stop observing the deck, we have what we want.
        deck.GetComponent<GameDeck>().UnRegister(this);

        this.card = card;
        
        // All cards will be turned over for this type of game.
        Player.ClaimAuthority(card);
        StartCoroutine(WaitForAuthority(card));
    }

    void ToField(GameObject obj, int cardNumber)
    {
        obj.transform.position = GetNextPosition(cardNumber);
        obj.GetComponent<GameCard>().sortingLayerName = "Field";
        obj.GetComponent<GameCard>().sortingOrder = FieldSort.field.fieldSortingOrder;
    }

    IEnumerator WaitForAuthority(GameObject card)
    {
        // Wait until the server grants us authority, since we own the deck the card is spawned on. 
        yield return new WaitUntil(() => card.GetComponent<NetworkIdentity>().hasAuthority);
        this.card.GetComponent<GameCard>().ownership.Claim();
        if (card.GetComponent<GameCard>().ownership.Owned())
        {
            // iterator is the pyramid slot index. It advances only when ownership is won, so a
            // failed claim leaves the slot for the next card.
            ToField(this.card, iterator);
            iterator++;
        }
        card.GetComponent<GameCard>().ownership.Release();
        // Setting this last releases DealCards to draw the next card.
        cardSpawned = true;
    }
}
