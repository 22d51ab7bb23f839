using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.Networking;

/// <summary>
/// Fans the local player's cards around a base point; each card's order is both its sorting order
/// and its slot in the fan, with 0 in the centre and negative slots to the left.
/// </summary>
public class Hand : MonoBehaviour {

    private class Item
    {
        public GameObject item;
        public int order;
    }

    /// <summary>
    /// Holds each card together with its fan slot so that sorting and position can be rebuilt from
    /// the slot alone.
    /// </summary>
    private List<Item> currHand;
    private Vector3 baseHandPos;
    private Quaternion baseHandRot;

	// Use this for initialization
	void Start () {
        currHand = new List<Item>();
        baseHandPos = new Vector3(0, -4.2f, 0);
        baseHandRot = Quaternion.identity;
	}
	
    /// <summary>
    /// Called when a card is dragged above the hand border; it takes the card out of the fan and
    /// closes the gap it leaves.
    /// </summary>
    public void removeCard(GameObject card)
    {
        Player.ClaimAuthority(card);
        Player.RemoveCardFromHand(card);
        Item cardItem = currHand.Find(i => i.item == card);
        // The slot is read before removal because rearrangeHand needs it to know which neighbours
        // shift.
        int removedOrder = cardItem.order;
        card.transform.rotation = baseHandRot;
        setSortOrderLayerName(0, "Holding", card);
        currHand.Remove(cardItem);
        Player.UpdateHandCount(currHand.Count);
        // This runs after the count changes, since the parity of the new count picks the shift
        // direction.
        rearrangeHand(removedOrder);
    }

    //swaps transform of item being moved with another item in the hand
    public void handRearrange(GameObject card)
    {
        Player.ClaimAuthority(card);
        Item itemCard = currHand.Find(i => i.item == card);
        //cards will be "duplicated" if moved quickly when in a hand
        //needed to make a find all function to move duplicated cards
        List<Item> listOfItemsInRange = currHand.FindAll(myItem =>
        myItem.item.transform.position.x < card.transform.position.x + .05f && myItem.item.transform.position.x > card.transform.position.x - .05f
        && myItem.item.transform.position.y < card.transform.position.y + 1 && myItem.item.transform.position.y > card.transform.position.y - 1
        && myItem.item != card);

        // Every overlapping card is swapped, so a quick drag can pass over several slots in one
        // frame.
        listOfItemsInRange.ForEach(tempCard =>
        { swapObjTransform(tempCard, itemCard); }
        );
    }

    public void SnapToHand(GameObject card)
    {
        Item cardItem = currHand.Find(i => i.item == card);
        // Cards that are not in this hand are ignored.
        if (cardItem == null) return;
        int itemOrder = cardItem.order;
        //set rotation and layer
        card.transform.rotation = RotationOfLayer(itemOrder);
        //Get next position in card hand
        Vector3 nextPosition = PositionOfLayer(itemOrder);
        //set new position
        card.transform.position = nextPosition;
        // This also pushes the position over the network, so remote copies match the local snap.
        Player.ForcePosition(card, nextPosition);
    }

    //add a card to the hand
    public void Add(GameObject card)
    {
        Player.AddCardToHand(card);
        Player.ClaimAuthority(card);
        //add to correct hand layer
        int newCardLocation = currHandSize() + 1;
        int nextOrder = NextLayer(newCardLocation);
        Item newCard = new Item();
        newCard.item = card;
        newCard.order = nextOrder;
        currHand.Add(newCard);
        Player.UpdateHandCount(currHand.Count);
        setSortOrderLayerName(nextOrder, "Hand", card);
        //snap card machine's remote rep to hand
        SnapToHand(card);
        GameCard gameCard = card.GetComponent<GameCard>();
        // A card entering the hand is turned face up if it is hidden.
        if (gameCard != null && !gameCard.shown)
        {
            gameCard.FlipCard();
        }
    }
    private void swapObjTransform(Item obj1, Item obj2)
    {
        int order1 = obj1.order;
        int order2 = obj2.order;
        // Slots that are the same in magnitude give -1 and are skipped; this includes a card
        // against itself and mirrored slots such as 2 and -2.
        int slotGap = Mathf.Abs(Mathf.Abs(order1) - Mathf.Abs(order2)) - 1;
        if (slotGap < 0) return;

        obj1.item.GetComponent<GameCard>().sortingOrder = order2;
        obj1.order = order2;
        // The dragged card keeps following the pointer and only gets the new rotation; the card it
        // displaces snaps to its new slot.
        SnapToHand(obj1.item);
        obj2.item.GetComponent<GameCard>().sortingOrder = order1;
        obj2.order = order1;
        obj2.item.transform.rotation = RotationOfLayer(obj2.order);
    }
    private int currHandSize()
    {
        return currHand.Count;
    }
    public bool Contains(GameObject item)
    {
        int handLoc = currHand.FindIndex(i => i.item == item);
        if (handLoc >= 0)
            return true;
        return false;
    }

    /// <summary>
    /// Even counts give the positive half and odd counts the negative half, for example 4 gives 2
    /// and 5 gives -2.
    /// </summary>
    private int NextLayer(int numcards)
    {
        int NumberOfLayers = numcards / 2;
        return numcards % 2 == 0 ? NumberOfLayers : -NumberOfLayers;
    }

    //moves all cards over one spot after removing a card from hand
    //pass in the sorting order of the removed card
    private void rearrangeHand(int orderOfRemovedCard)
    {
        int direction;
        List<Item> sameHandOrderItems;
        //remove a card and move cards forward one place
        if (currHand.Count % 2 != 0)
        {
            sameHandOrderItems = currHand.FindAll(myItem =>
            myItem.order > orderOfRemovedCard);
            direction = -1;
        }
        else //if there are an even amount of cards move them backwards one spot
        {
            sameHandOrderItems = currHand.FindAll(myItem =>
            myItem.order < orderOfRemovedCard);
            direction = 1;
        }
        sameHandOrderItems.ForEach(tempCard =>
        { setToNextCard(tempCard, direction); });
    }

    //helper method for rearrange methods -- the pushbackwards
    private void setToNextCard(Item tempCard, int direction)
    {
        //set new card order
        tempCard.order += direction;
        //set new sorting layer and position based on layer rules
        setSortOrderLayerName(tempCard.order, "Hand", tempCard.item);
        SnapToHand(tempCard.item);
    }

    private int getSortingOrder(GameObject card)
    {
        if (card.GetComponent<GameCard>() != null)
        {
            return card.GetComponent<GameCard>().sortingOrder;
        }
        else
        {
            return card.GetComponent<SpriteRenderer>().sortingOrder;
        }
    }

    private void setSortOrderLayerName(int sortOrder, string layerName, GameObject obj)
    {
        if (obj.tag.Equals("Card"))
        {
            GameCard gameCard = obj.GetComponent<GameCard>();
            gameCard.sortingOrder = sortOrder;
            gameCard.sortingLayerName = layerName;
        }
        else
        {
            Debug.LogError("Error: Obj moving to hand not a card: " + obj);
            obj.GetComponent<SpriteRenderer>().sortingOrder = sortOrder;
            obj.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        }
    }

    private Vector3 PositionOfLayer(int layer)
    {
        Vector3 retVec;
        if (layer == 0)
        {
            retVec = baseHandPos;
        }
        else
        {
            // Each slot is offset 0.35 in x, dropped 0.1 in y per step from the centre, and pushed
            // back in z. For example, slot -2 sits at (-0.7, -4.4, -2).
            retVec = new Vector3(baseHandPos.x + .35f * layer, baseHandPos.y - .1f * Mathf.Abs(layer), baseHandPos.z + layer);
        }
        return retVec;
    }

    private Quaternion RotationOfLayer(int layer) 
    {
        Quaternion retRot;
        if (layer == 0)
        {
            retRot = baseHandRot;
        }
        else
        {
            // Tilts 2 degrees per slot, so the left side leans one way and the right side the
            // other, giving a fan.
            retRot = Quaternion.Euler(0,0,baseHandRot.eulerAngles.z-2*layer);
        }
        return retRot;
    }

    public List<GameObject> Items()
    {
        List<GameObject> items = new List<GameObject>();
        currHand.ForEach(i => { items.Add(i.item); });
        return items;
    }
}
