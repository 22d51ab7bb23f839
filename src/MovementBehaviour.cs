/*
 * On each drag event, moves the object to the world point under the pointer with z set to 0. It
 * moves only while exactly one touch is on the screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;



public class MovementBehaviour : NetworkBehaviour, IDragHandler
{
    //handles the actual dragging of the card around the screen
    public virtual void OnDrag(PointerEventData eventData)
    {
        float x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        float y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
        Vector3 dragPos = new Vector3(x, y, 0);
        if (Input.touchCount == 1)
        {
            transform.position = dragPos;
        }

    }
}
