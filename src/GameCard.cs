/*
 * Represents one networked playing card that the local player can press, drag and flip. A press
 * claims the card through its NetworkLock and Player.ClaimAuthority and sets iveTakenThis, which
 * gates the drag and release handlers. Dragging moves the card to the Holding sorting layer, and a
 * release without a drag sends a flip command. Layer, sorting order and face state are SyncVars
 * whose hooks update the SpriteRenderer, while the layer and sortingOrder setters apply a change
 * locally and then forward it to Player by netId.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class GameCard : NetworkBehaviour, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public Sprite faceUp;
    public Sprite faceDown;
    public SpriteRenderer renderer;
    public AudioClip flipAction;
    [SerializeField]
    public NetworkLock ownership;
    [SyncVar(hook = "UpdateLayer")]
    public int _layer;
    [SyncVar(hook = "UpdateOrderInLayer")]
    public int _sortingOrder;
    [SyncVar(hook="UpdateShown")]
    public bool shown;

    public GameObject fieldObj;
    private FieldSort fieldScript;
    private float buttonDownStartTime;
    private Vector3 buttonDownStartPos;

    public string oldSortingLayer;

    public enum Layers {
        Deck,
        Field,
        Hand,
        Holding
    }

    /// <summary>
    /// Setting the current value does nothing, so no redundant network call is made.
    /// </summary>
    public int layer {
        get { return _layer; }
        set {
            if (_layer != value) {
                UpdateLayer(value);
                Player.UpdateLayer(GetComponent<NetworkIdentity>().netId, value);
            }
        }
    }

    /// <summary>
    /// Reads map the stored integer through the Layers names, so 2 gives "Hand". Writes update the
    /// glow and the renderer first, then set the synced layer for Hand, Field or Holding only; any
    /// other name changes the renderer alone.
    /// </summary>
    public string sortingLayerName {
        get { return ((Layers)_layer).ToString();   }
        set {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            GlowBehaviour glow = GetComponent<GlowBehaviour>();
            if(glow) {
                glow.UpdateLayer(value, _sortingOrder);
            }
            renderer.sortingLayerName = value;
            if (value.Equals("Hand")) {
                layer = (int)Layers.Hand;
            } else if (value.Equals("Field")) {
                layer = (int)Layers.Field;
            } else if (value.Equals("Holding")) {
                layer = (int)Layers.Holding;
            }
        }
    }
    public int sortingOrder {
        get { return _sortingOrder; }
        set {
            // Proceeds when either the synced value or the renderer is out of step. If only the
            // renderer differs, UpdateOrderInLayer skips its work and the inner check writes the
            // renderer directly.
            if (_sortingOrder != value || renderer.sortingOrder != value) {
                Debug.Log("sortingorder updated for network: " + value);
                UpdateOrderInLayer(value);
                Player.UpdateOrderInLayer(GetComponent<NetworkIdentity>().netId, value);

                if (renderer.sortingOrder != value) {
                    Debug.Log("sorting order for spriterenderer not equal to network value... Updating");
                    renderer.sortingOrder = value;
                }
            }
        }
    }

    void UpdateOrderInLayer(int value) {
        if (_sortingOrder != value) {
            GlowBehaviour glow = GetComponent<GlowBehaviour>();
            if (glow) {
                glow.UpdateLayer(sortingLayerName, value);
            }
            _sortingOrder = value;
            renderer.sortingOrder = value;
            Debug.Log("renderer sorting order: " + renderer.sortingOrder);
        }
    }

    void UpdateLayer(int value) {
        _layer = value;
        Layers layer = (Layers)value;
        renderer.sortingLayerName = layer.ToString();
    }

    /// <summary>
    /// The hook stores the new value itself before redrawing, because UNet leaves assigning a
    /// hooked SyncVar to the hook.
    /// </summary>
    void UpdateShown(bool value) {
        shown = value;
        UpdateSprite();
    }

    void UpdateSprite() {
        if (shown) {
            renderer.sprite = faceUp;
        }
        else {
            renderer.sprite = faceDown;
        }
    }

	// Use this for initialization
	void Start () {
        // The sprite sheet map is static, so it is built once and shared by every card.
        if (map == null) {
            Texture2D texture = Resources.Load<Texture2D>("Sprites/card_sheet");
            map = new SpriteSheetMap(texture, 100, 136, 13);
        }
        fieldScript = FieldSort.field;
        Debug.Log(faceValue + " " + suit + "\n");
        oldSortingLayer = "Field";
        faceUp = map.GetSprite(card);
        // The card back comes from the name saved under the "cardback" preference key.
        string newPath = "Sprites/cardBacks/" + PlayerPrefs.GetString("cardback");
        Debug.Log("Loading sprite from location: " + newPath);
        faceDown = Resources.Load<Sprite>(newPath);
        UpdateSprite();
        renderer.sortingLayerName = sortingLayerName;
        renderer.sortingOrder = sortingOrder;
        hasUpdatedBeginDrag = false;
        iveTakenThis = false;
	}

    [SyncVar]
    public Card card;
    public string suit {
        get {
            return card.suit;
        }
    }
    public int faceValue {
        get {
            return card.faceValue;
        }
    }

    private static SpriteSheetMap map;

    /// <summary>
    /// Set once this drag has moved the card to Holding, so later begin-drag calls do not overwrite
    /// oldSortingLayer.
    /// </summary>
    public bool hasUpdatedBeginDrag;
    /// <summary>
    /// True only after this client's press succeeded in taking the card.
    /// </summary>
    public bool iveTakenThis;
	

    public void OnPointerDown(PointerEventData eventData) {
        Debug.LogWarning(ownership.owner + "owned?" + ownership.Owned());
        Debug.LogWarning("Claimable? "+ownership.Claimable());
        // A lock held by someone else refuses the press, while a lock this client already owns is
        // claimed again.
        if (!ownership.Claimable() && ownership.owner != ownership.myId) {
            iveTakenThis = false;
            return;
        }
        iveTakenThis = true;
        Player.ClaimAuthority(gameObject);
        ownership.Claim();
   }

    public void OnPointerUp(PointerEventData eventData) {
        if (!iveTakenThis) {
            return;
        }
        // Started before the ownership check so iveTakenThis is cleared even when the lock was
        // lost.
        StartCoroutine("WaitForHandBehaviour");
        if (!ownership.Owned()) {
            return;
        }
        ownership.Release();
        //if this was not a drag event
        if (!eventData.dragging) {
            FlipCard();
        }
        else {
            hasUpdatedBeginDrag = false;
        }
    }

    IEnumerator WaitForHandBehaviour() {
        // Requires a HandBehaviour on the same object; its completion flag is reset so the next
        // release waits again.
        yield return new WaitUntil(() => GetComponent<HandBehaviour>().handBehaviourCompleted);
        Debug.LogWarning("Finished Waiting for HandBehaviour to complete its pointerUp");
        GetComponent<HandBehaviour>().handBehaviourCompleted = false;
        iveTakenThis = false;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (!iveTakenThis) {
            return;
        }

        Debug.Log("BeginDrag");
        if (sortingLayerName.Equals("Holding")) {
            return;
        }

        if (!hasUpdatedBeginDrag) {
            if (!ownership.Owned()) {
                return;
            }
            oldSortingLayer = renderer.sortingLayerName;
            sortingLayerName = "Holding";
            hasUpdatedBeginDrag = true;
        }
    }

    /// <summary>
    /// Entry point for cards pulled from the deck. It claims authority and marks the drag as begun,
    /// so OnBeginDrag leaves the layer alone; it does not touch the lock or iveTakenThis.
    /// </summary>
    public void OnBeginDragFromDeck() {
        Player.ClaimAuthority(gameObject);
        oldSortingLayer = renderer.sortingLayerName;
        hasUpdatedBeginDrag = true;
    }

    public void OnDrag(PointerEventData eventData) {
        if (!iveTakenThis) {
            return;
        }
        //Simulating "ownership of drag" function
        //OnBeginDrag requires that you already own the drag, technically also only applying to whether
        //or not you are able to move the card
        if (!myCard && ownership.Owned()) {
            myCard = true;
        }
        else if (myCard && !ownership.Owned()){
            ownership.Release();
            ownership.Claim();
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        myCard = false;
    }

    bool myCard = false;

    public override void OnSetLocalVisibility(bool vis) {
        Debug.Log("visiblity on game card is " + vis);
        base.OnSetLocalVisibility(vis);
        // Hidden cards move to the built-in Ignore Raycast layer so pointer raycasts skip them.
        if (vis) {
            gameObject.layer = 0;
        }
        else {
            gameObject.layer = 2;
        }
    }

    /// <summary>
    /// Toggles the face on this instance only, without sending any network command.
    /// </summary>
    public void flipCard() {
        UpdateShown(!shown);
    }

    public void FlipCard() {
        GameObject localPlayer = GameObject.FindGameObjectWithTag("LocalPlayer");
        NetworkIdentity player = localPlayer.GetComponent<NetworkIdentity>();
        NetworkInstanceId id = GetComponent<NetworkIdentity>().netId;

        // The flip goes through the local player's command. The sound plays only locally for cards
        // in the hand and through Player otherwise.
        localPlayer.GetComponent<Player>().CmdFlipCard(id, player);
        if (sortingLayerName.Equals("Hand")) {
            SoundManager.instance.PlaySound(SoundManager.SoundIds.FLIP_CARD);
        }
        else {
            Player.PlaySound(SoundManager.SoundIds.FLIP_CARD);
        }
    }
}
