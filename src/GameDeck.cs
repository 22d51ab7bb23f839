/*
 * A networked card deck that draws cards from a wrapped Deck model, spawns them as network
 * objects, and tells registered observers which card appeared. Draw requests are server commands.
 * Each one takes a card from the model, spawns it, may give client authority to the requesting
 * player, and sends the card's id to every client with RpcNewCard. Each client waits until that id
 * exists locally, stores the object in lastdrawn and notifies its observers. The synced state
 * field drives the sprite every frame, and Start picks the deck contents from saved preferences.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameDeck : NetworkBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler, IDeckObservable
{
    /// <summary>
    /// Only two values, so UpdateSprite handles every state.
    /// </summary>
    public enum States { EMPTY, NOT_EMPTY };
    /// <summary>
    /// Register keeps this list free of duplicates.
    /// </summary>
    protected List<IDeckObserver> observers = new List<IDeckObserver>();
    public AudioClip deckAction;
    public GameObject deckDecorator;

    private Deck _deck;
    /// <summary>
    /// Other classes may set the model but cannot read it; they go through IsEmpty, Draw and Add.
    /// </summary>
    public Deck deck { private get { return _deck; } set { _deck = value; } }

    public GameObject cardPrefab;
    public string decktype;

    
    //sprites for empty dec and full deck
    public Sprite emptySprite;
    public Sprite notEmptySprite;
    /// <summary>
    /// The server sets this when it spawns a card. Each client sets it in WaitForCardSpawn, and
    /// sets it to null when a draw produced nothing.
    /// </summary>
    private GameObject lastdrawn;




    /// <summary>
    /// Written on the server and synced to clients, where Update turns it into the sprite.
    /// </summary>
    [SyncVar]
    public States state;

    public void Deck(Deck deck)
    {
        this.deck = deck;
    }

    public override void OnStartServer()
    {
        // The server starts as NOT_EMPTY whatever deck was chosen; the first draw or return
        // corrects it through UpdateState.
        state = States.NOT_EMPTY;
        base.OnStartServer();
    }

    void Start()
    {
        // Both game setups overwrite the saved deck type before it is read below, so a stored
        // euchre or jokers choice becomes standard for these games.
        if (PlayerPrefs.GetString("setup") == "setup_kingscup") { 
            PlayerPrefs.SetString("decktype", "decktype_standard");
        }
        
        if (PlayerPrefs.GetString("setup") == "setup_ridethebus") { 
            PlayerPrefs.SetString("decktype", "decktype_standard");
        }

        string path = "Sprites/cardBacks/" + PlayerPrefs.GetString("cardback");
        notEmptySprite = Resources.Load<Sprite>(path);

        // The saved preference wins; the inspector decktype field is consulted only when the
        // preference matches none of the three names, and anything unmatched falls back to
        // standard.
        if (PlayerPrefs.GetString("decktype").Equals("decktype_standard"))
        {
            deck = GameDeckFactory.GetInstance().GetStandardDeck();
        }
        else if (PlayerPrefs.GetString("decktype").Equals("decktype_euchre"))
        {
            deck = GameDeckFactory.GetInstance().GetEuchreDeck();
        } 
        else if (PlayerPrefs.GetString("decktype").Equals("decktype_jokers"))
        {
            deck = GameDeckFactory.GetInstance().GetStandardDeckWithJokers();
        }
        else if (decktype.Equals("empty"))
        {
            deck = GameDeckFactory.GetInstance().GetEmptyDeck();
        }
        else if (decktype.Equals("single"))
        {
            deck = GameDeckFactory.GetInstance().GetSingleCardDeck();
        }
        else if (decktype.Equals("double"))
        {
            deck = GameDeckFactory.GetInstance().GetTwoCardDeck();
        }
        else
        {
            deck = GameDeckFactory.GetInstance().GetStandardDeck();
        }
        

        // Sets the sprite once before the first Update.
        UpdateSprite();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }


    public void OnPointerUp(PointerEventData eventData)
    {

    }

    /// <summary>
    /// None of these draws locally; each hands this deck's GameObject to a Player helper.
    /// </summary>
    public void preformDrawCard()
    {

        Player.DrawCardFromDeck(gameObject);
    }


    public void PerformDrawPrivateCard()
    {
        Player.DrawPrivateCardFromDeck(gameObject);
    }

    public void PerformDrawPrivateCardAtPosition(Vector3 pos)
    {
        Player.DrawPrivateCardFromDeckAtPosition(gameObject, pos);
    }

    public void preformDeckDragging()
    {
        Player.ClaimAuthority(gameObject);
    }

    /// <summary>
    /// Stores the new card on this deck's DoubleTapMovement, which the draw commands call right
    /// after spawning.
    /// </summary>
    public void initialDrawDrag(GameObject card)
    {
        Debug.Log("initialDrawDrag");
        GetComponent<DoubleTapMovement>().card = card;
    }

    /// <summary>
    /// Pose, sorting order and layer are set before NetworkServer.Spawn so the card is created at
    /// the deck, above the field's current sorting order.
    /// </summary>
    private void InitSpawnState(GameObject card)
    {
        card.transform.rotation = this.transform.rotation;
        card.transform.position = this.transform.position;
        card.GetComponent<GameCard>().sortingOrder = FieldSort.field.currFieldSortingOrder;
        card.GetComponent<GameCard>().sortingLayerName = "Holding";
        NetworkServer.Spawn(card);
        Player.PlaySound(SoundManager.SoundIds.RETURN_CARD);
        lastdrawn = card;
    }

    /// <summary>
    /// A public draw gives no authority. An empty deck still sends RpcNewCard with Invalid, so
    /// observers on every client hear about each request.
    /// </summary>
    [Command]
    public void CmdDraw()
    {
        GameObject card = Draw();
        if (card != null)
        {
            InitSpawnState(card);
            RpcNewCard(card.GetComponent<NetworkIdentity>().netId);
            UpdateState();
            initialDrawDrag(card);
        }
        else
        {
            RpcNewCard(NetworkInstanceId.Invalid);
        }
    }

    /// <summary>
    /// True only when the owner has a client connection and that connection currently holds
    /// authority over this deck. A null owner, an identity without connectionToClient, or any other
    /// player fails.
    /// </summary>
    private bool IsCommandSender(NetworkIdentity owner)
    {
        return owner != null
            && owner.connectionToClient != null
            && owner.connectionToClient == GetComponent<NetworkIdentity>().clientAuthorityOwner;
    }

    [Command]
    public void CmdPrivateDraw(NetworkIdentity owner)
    {
        // A rejected request still sends Invalid, so observers on every client are told null
        // instead of waiting.
        if (!IsCommandSender(owner))
        {
            RpcNewCard(NetworkInstanceId.Invalid);
            return;
        }
        GameObject card = Draw();
        if (card != null)
        {
            // The lock owner is set before spawning. Authority is assigned after
            // NetworkServer.Spawn because AssignClientAuthority works only on spawned objects.
            card.GetComponent<NetworkLock>().owner = owner;
            InitSpawnState(card);
            card.GetComponent<NetworkIdentity>().AssignClientAuthority(owner.connectionToClient);
            RpcNewCard(card.GetComponent<NetworkIdentity>().netId);
            UpdateState();
            initialDrawDrag(card);
        }
        else
        {
            RpcNewCard(NetworkInstanceId.Invalid);
        }
    }

    [Command]
    public void CmdPrivateDrawAtPosition(NetworkIdentity owner, Vector3 position)
    {
        if (!IsCommandSender(owner))
        {
            RpcNewCard(NetworkInstanceId.Invalid);
            return;
        }
        // Same as CmdPrivateDraw, but the card spawns at the given position. Its rotation and
        // sorting order are not copied from the deck; only the Holding layer set in Draw applies.
        GameObject card = Draw();
        if (card != null)
        {
            card.GetComponent<NetworkLock>().owner = owner;
            card.transform.position = position;
            NetworkServer.Spawn(card);
            Player.PlaySound(SoundManager.SoundIds.RETURN_CARD);
            lastdrawn = card;
            card.GetComponent<NetworkIdentity>().AssignClientAuthority(owner.connectionToClient);
            RpcNewCard(card.GetComponent<NetworkIdentity>().netId);
            UpdateState();
            initialDrawDrag(card);
        }
        else
        {
            RpcNewCard(NetworkInstanceId.Invalid);
        }
    }

    /// <summary>
    /// Reapplied every frame because state can change on clients through the SyncVar without any
    /// callback here.
    /// </summary>
    void Update()
    {
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        if (state == States.EMPTY)
        {
            this.GetComponent<SpriteRenderer>().sprite = emptySprite;
            deckDecorator.SetActive(false);
        }
        else if (state == States.NOT_EMPTY)
        {
            this.GetComponent<SpriteRenderer>().sprite = notEmptySprite;
            deckDecorator.SetActive(true);
        }
    }

    /// <summary>
    /// Called after each draw or return; when run on the server, the new value reaches clients
    /// through the SyncVar.
    /// </summary>
    private void UpdateState()
    {
        if (deck.IsEmpty())
        {
            state = States.EMPTY;
        }
        else
        {
            state = States.NOT_EMPTY;
        }
    }

    /// <summary>
    /// Puts the card's model back into the deck; the card's GameObject is left in the scene.
    /// </summary>
    [Command]
    public void CmdReturn(NetworkInstanceId cardId)
    {
        GameObject card = NetworkServer.FindLocalObject(cardId);
        GameCard gameCard = card.GetComponent<GameCard>();
        deck.Add(gameCard.card);
        UpdateState();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {

    }
    public void OnEndDrag(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Reads the local model, not the synced state.
    /// </summary>
    public bool IsEmpty()
    {
       return deck.IsEmpty();
    }
    public void Add(GameCard card)
    {
        deck.Add(card.card);
        UpdateState();
    }

    /// <summary>
    /// Returns null on an empty model. Otherwise returns a new, not yet spawned GameObject, which
    /// the caller must spawn.
    /// </summary>
    public GameObject Draw()
    {
        Card card = deck.Draw();
        if (card == null)
        {
            return null;
        }
        GameObject ret = GameCardFactory.GetInstance().GetCard(card);
        ret.GetComponent<GameCard>().sortingLayerName = "Holding";
        return ret;
    }



    public void Register(IDeckObserver observer)
    {
        if (!observers.Contains(observer))
        {
            observers.Add(observer);
        }
    }

    public void UnRegister(IDeckObserver observer)
    {
        observers.Remove(observer);
    }

    /// <summary>
    /// Iterates a copy so observers can register or unregister during the callback.
    /// </summary>
    public void NotifyCardSpawn()
    {
        foreach (IDeckObserver observer in observers.ToArray())
        {
            observer.OnCardSpawn(lastdrawn);
        }
    }

    /// <summary>
    /// Runs on every client, the host included, and starts a coroutine for each call.
    /// </summary>
    [ClientRpc]
    private void RpcNewCard(NetworkInstanceId cardId)
    {
        StartCoroutine(WaitForCardSpawn(cardId));
    }

    /// <summary>
    /// The RPC can arrive before the card's spawn message, so the coroutine waits until ClientScene
    /// can find the id before notifying.
    /// </summary>
    private IEnumerator WaitForCardSpawn(NetworkInstanceId id)
    {
        if (id != NetworkInstanceId.Invalid)
        {
            yield return new WaitUntil(() => ClientScene.FindLocalObject(id) != null);
            lastdrawn = ClientScene.FindLocalObject(id);
        }
        else
        {
            lastdrawn = null;
        }       
        NotifyCardSpawn();
    }
}
