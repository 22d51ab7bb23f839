using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the deck: a double tap draws a card onto the table, and while the deck is dragged the card
/// that GameDeck hands over in card follows the pointer.
/// </summary>
public class DoubleTapMovement : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public GameObject card;
    private const float doubleTapTime = 0.5f;
    private float lastTapTime = -1f;
    private bool cardMoved;

    public void OnPointerClick(PointerEventData eventData) {
        if (eventData.dragging) {
            return;
        }
        if (lastTapTime >= 0 && Time.time - lastTapTime <= doubleTapTime) {
            // A third tap starts a new pair rather than drawing again.
            lastTapTime = -1f;
            GetComponent<GameDeck>().preformDrawCard();
        } else {
            lastTapTime = Time.time;
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        cardMoved = false;
        GetComponent<GameDeck>().preformDeckDragging();
    }

    public void OnDrag(PointerEventData eventData) {
        if (card == null) {
            return;
        }
        if (!cardMoved) {
            card.GetComponent<GameCard>().OnBeginDragFromDeck();
            cardMoved = true;
        }
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        card.transform.position = new Vector3(pos.x, pos.y, 0);
    }

    public void OnEndDrag(PointerEventData eventData) {
        card = null;
    }
}
