using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>
/// Decides, from the card's y against handBorder, whether a released card goes to the field or the
/// hand, and whether a dragged card leaves the hand or is rearranged.
/// </summary>
public class HandBehaviour : NetworkBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler
{

    private GameObject hand;
    private GameObject card;
    public GameCard gameCard;
    float handBorder;
    Hand handScript;
    public bool handBehaviourCompleted;
    // Use this for initialization
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("LocalPlayer");
        handBorder = -3f;
        handScript = player.GetComponent<Player>().localHand.GetComponent<Hand>();
        card = this.gameObject;
    }

    //do nothing but allow drag to be called
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    //add to hand or field
    public void OnPointerUp(PointerEventData eventData)
    {
        // Only the player who has taken the card acts on its release.
        if (!GetComponent<GameCard>().iveTakenThis) return;
        //if card if currently not in hand/on field
        SpriteRenderer cardSprite = GetComponent<SpriteRenderer>();
        GameCard gameCard = GetComponent<GameCard>();
        FieldSort fieldInstance = FieldSort.field;
        // Only cards that are loose, meaning removeCard set them to "Holding", get placed here.
        if (cardSprite.sortingLayerName.Equals("Holding"))
        {
            //if card is above -3 y
            if (transform.position.y > handBorder)
            {
                //move card to field
                gameCard.sortingLayerName = "Field";
                gameCard.sortingOrder = fieldInstance.fieldSortingOrder;
            }
            //otherwise add to hand and snap to hand
            else
            {
                gameCard.sortingLayerName = "Hand";
                if (!handScript.Contains(card))
                {
                    handScript.Add(card);
                } else
                {
                    // A card already in the hand just returns to its slot.
                    handScript.SnapToHand(card);
                }
                
            }
        }
        handBehaviourCompleted = true;
    }

    //does nothing right now
    public void OnBeginDrag(PointerEventData eventData)
    {

    }
    //determine if card should be removed from hand or rearranged
    public void OnDrag(PointerEventData eventData)
    {
        // Dragging a card that is not in the hand does nothing; plain movement is handled by
        // MovementBehaviour.
        if (handScript == null || !handScript.Contains(card)) return;
        if (card.transform.position.y > handBorder)
        {
            //remove card without adding it anywhere
            //addscript already called in handBehaviour
            handScript.removeCard(card);
        }
        else
        {
            //rearrange cards in hand
            handScript.handRearrange(card);
        }
    }
    //do nothing
    public void OnEndDrag(PointerEventData eventData)
    {

    }
}
