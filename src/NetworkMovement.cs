/*
 * Passes drag events on to the base movement only for a card this client has taken and whose
 * network lock it holds.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class NetworkMovement : MovementBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

	[SerializeField]
	private GameCard card;
	[SerializeField]
	private NetworkLock ownership;

	/// <summary>
	/// Empty begin and end handlers exist because the class implements those drag interfaces; only
	/// OnDrag moves the card.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if (!GetComponent<GameCard>().iveTakenThis) { return; }
		if (ownership.Owned())
		{
			base.OnDrag(eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}
}
