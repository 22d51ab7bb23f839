/*
 * A Unity UNet player component through which a client asks the server to change shared game
 * objects. Each static helper runs on the local client. It finds the local player, either by the
 * "LocalPlayer" tag or through the static localPlayer field, and calls a [Command] on it, passing
 * network ids instead of object references. The command runs on the server, looks the object up
 * with NetworkServer.FindLocalObject, and changes it; a few commands then relay the change to
 * every client through a [ClientRpc]. Name, color, hand count and score flow back to clients as
 * SyncVars whose hooks notify PlayerList. OnStartLocalPlayer must run before any static helper,
 * because it sets both the tag and localPlayer.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Player : NetworkBehaviour
{
	/// <summary>
	/// The server writes these SyncVars. On each client the named hook receives the new value, and
	/// each hook below stores the value in the field itself before notifying PlayerList.
	/// </summary>
	[SyncVar(hook = "UpdateColor")]  public Color color;
	[SyncVar(hook = "UpdateName")] public string username;
	[SyncVar(hook = "OnUpdateHandCount")] public int handCount = 0;
	[SyncVar(hook = "OnUpdateScore")] public int score = 0;


	public GameObject doubleTapCard;
	/// <summary>
	/// Assigned only in OnStartLocalPlayer. Helpers that use it, such as AddCardToHand or
	/// PlaySound, find it null until the local player has started.
	/// </summary>
	public static Player localPlayer;

	/// <summary>
	/// The first child of the player object. It is activated only on the client that owns this
	/// player.
	/// </summary>
	public GameObject localHand;

	override public void OnStartLocalPlayer()
	{
		// FindGameObjectWithTag("LocalPlayer") in the static helpers depends on this tag being
		// set.
		tag = "LocalPlayer";
		transform.GetChild(0).gameObject.SetActive(true);

		localHand = transform.GetChild(0).gameObject;
		localPlayer = this;
		// GameSettings lives on the NetworkManager's object. If it is missing, name and color keep
		// their defaults and no commands are sent.
		GameSettings settings = NetworkManager.singleton.gameObject.GetComponent<GameSettings>();

		if (settings != null)
		{
			CmdSetName(settings._username);
			CmdSetColor(settings._color);
		}

		PlayerList.GetInstance ().Add (this);
	}

	private void Start()
	{
		// Runs for every player instance on every client, so remote players are registered as well
		// as the local one.
		PlayerList.GetInstance().Add(this);
	}

	private void OnDestroy()
	{
		// Players are removed by netId, so PlayerList must store entries that can be matched by
		// that id.
		PlayerList.GetInstance().RemoveById(GetComponent<NetworkIdentity>().netId);
	}

	/// <summary>
	/// Sends a claim only when the object exists, has a NetworkIdentity and is not already owned by
	/// this client. A null object or a missing identity just logs a warning.
	/// </summary>
	public static void ClaimAuthority(GameObject gObject)
	{
		if (!gObject)
		{
			Debug.LogWarning("GameObject == null. Can't claim null object");
			return;
		}


		NetworkIdentity id = gObject.GetComponent<NetworkIdentity>();
		if (!id)
		{
			Debug.LogWarning("In Player, id on gameobject: <" + gObject + "> is false");
			return;
		}
		if (id.hasAuthority)
		{
			//Already own it. Don't do anything
			return;
		}

		GameObject player = GameObject.FindGameObjectWithTag("LocalPlayer");
		NetworkIdentity playerId = player.GetComponent<NetworkIdentity>();



		NetworkInstanceId operateId = gObject.GetComponent<NetworkIdentity>().netId;

		player.GetComponent<Player>().CmdClaimAuthority(operateId, playerId);
	}



	[Command]
	public void CmdClaimAuthority(NetworkInstanceId id, NetworkIdentity player)
	{
		// Compares the connection that currently owns the object with the calling connection. If
		// another client owns it, that client's authority is removed first, because
		// AssignClientAuthority refuses an object that already has an owner. The player argument
		// is not used; ownership goes to connectionToClient.
		GameObject operateOn = NetworkServer.FindLocalObject(id);
		NetworkIdentity opId = operateOn.GetComponent<NetworkIdentity>();

		NetworkConnection playerOwner = opId.clientAuthorityOwner;
		NetworkConnection newOwner = connectionToClient;

		if (playerOwner != newOwner)
		{
			if (playerOwner != null)
			{
				opId.RemoveClientAuthority(playerOwner);
			}
			opId.AssignClientAuthority(newOwner);
		}
		else
		{
			//Already own it, ignore request
		}
	}

	public static void WithdrawAuthority(GameObject gameObject)
	{
		GameObject player = GameObject.FindGameObjectWithTag("LocalPlayer");
		NetworkIdentity playerId = player.GetComponent<NetworkIdentity>();

		NetworkInstanceId id = gameObject.GetComponent<NetworkIdentity>().netId;
		player.GetComponent<Player>().CmdWithdrawAuthority(id, playerId);
	}

	[Command]
	public void CmdWithdrawAuthority(NetworkInstanceId id, NetworkIdentity player)
	{
		// A missing object, for example one destroyed before the command arrived, is silently
		// ignored.
		GameObject gameObject = NetworkServer.FindLocalObject(id);
		if (!gameObject)
		{
			return;
		}
		NetworkIdentity gameId = gameObject.GetComponent<NetworkIdentity>();

		NetworkConnection gameOwner = gameId.clientAuthorityOwner;
		NetworkConnection callingOwner = connectionToClient;

		// Only the current owner can give up authority. A request from any other connection, or
		// for an unowned object, does nothing.
		if (gameOwner != null && gameOwner == callingOwner)
		{
			gameId.RemoveClientAuthority(gameOwner);
			Debug.Log(callingOwner + " has withdrawn ownership of " + id);
		}
	}

	public static void DrawCardFromDeck(GameObject deck)
	{
		// Objects not tagged "Deck" are ignored without a message.
		if (!deck.tag.Equals("Deck"))
		{
			return;
		}
		Debug.Log ("Spawning new object");

		NetworkIdentity playerId = GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<NetworkIdentity>();

		NetworkInstanceId deckId = deck.GetComponent<NetworkIdentity> ().netId;

		GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<Player>().CmdDrawCardFromDeck(deckId, playerId);

	}

	[Command]
	public void CmdDrawCardFromDeck (NetworkInstanceId deckId, NetworkIdentity player)
	{
		GameObject deckObject = NetworkServer.FindLocalObject(deckId);
        // The deck's draw is run on the server. The player argument is not used here.
        deckObject.GetComponent<GameDeck>().CmdDraw();


	}

    public static void DrawPrivateCardFromDeck(GameObject deck)
    {
        if (!deck.tag.Equals("Deck"))
        {
            return;
        }

        NetworkIdentity playerId = GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<NetworkIdentity>();

        NetworkInstanceId deckId = deck.GetComponent<NetworkIdentity>().netId;

        GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<Player>().CmdDrawPrivateCardFromDeck(deckId, playerId);

    }

    [Command]
    public void CmdDrawPrivateCardFromDeck(NetworkInstanceId deckId, NetworkIdentity player)
    {
        GameObject deckObject = NetworkServer.FindLocalObject(deckId);
        // The identity passed to the deck is the one this command ran on, which is the player that
        // sent the request.
        deckObject.GetComponent<GameDeck>().CmdPrivateDraw(GetComponent<NetworkIdentity>());


    }

    public static void DrawPrivateCardFromDeckAtPosition(GameObject deck, Vector3 position)
    {
        if (!deck.tag.Equals("Deck"))
        {
            return;
        }

        NetworkIdentity playerId = GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<NetworkIdentity>();

        NetworkInstanceId deckId = deck.GetComponent<NetworkIdentity>().netId;

        GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<Player>().CmdDrawPrivateCardFromDeckAtPosition(deckId, playerId, position);

    }

    [Command]
    public void CmdDrawPrivateCardFromDeckAtPosition(NetworkInstanceId deckId, NetworkIdentity player, Vector3 pos)
    {
        GameObject deckObject = NetworkServer.FindLocalObject(deckId);
        // Same as a private draw, except the position chosen on the client is forwarded to the
        // deck.
        deckObject.GetComponent<GameDeck>().CmdPrivateDrawAtPosition(GetComponent<NetworkIdentity>(), pos);

    }









    public static void SetGlowColor(GameObject glow, Color color) {
		NetworkInstanceId objId = glow.GetComponent<NetworkIdentity> ().netId;

		GameObject.FindGameObjectWithTag ("LocalPlayer").GetComponent<Player> ().CmdSetCardGlow (objId, color);
	}

	public static void SetVisibility(GameObject glow, bool visible) {
		NetworkInstanceId objId = glow.GetComponent<NetworkIdentity> ().netId;

		GameObject.FindGameObjectWithTag ("LocalPlayer").GetComponent<Player> ().CmdSetGlowVisibility (objId, visible);
	}

	[Command]
	public void CmdSetCardGlow(NetworkInstanceId id, Color color)
	{
		GameObject glowObj = NetworkServer.FindLocalObject (id);
		if (glowObj != null) {
			// Only the GlowBehaviour's fields are set here on the server. Reaching clients is left
			// to that component.
			glowObj.GetComponent<GlowBehaviour> ().color = color;
		}
	}
		
	[Command]
	public void CmdSetGlowVisibility(NetworkInstanceId id, bool value)
	{
		GameObject glowObj = NetworkServer.FindLocalObject (id);
		if (glowObj != null) {
			glowObj.GetComponent<GlowBehaviour>().visible = value;
			Debug.Log ("Updated glow, set to:" + value);
		} else {
			Debug.Log ("Unable to find Object for glow");
		}
	}

	public static void UpdateOrderInLayer(NetworkInstanceId id, int order) {
		GameObject.FindGameObjectWithTag ("LocalPlayer").GetComponent<Player> ().CmdUpdateOrderInLayer(id, order);
	}

	[Command]
	public void CmdUpdateOrderInLayer(NetworkInstanceId id, int order) {
		GameObject gameObject = NetworkServer.FindLocalObject (id);
		if (gameObject != null) {
			Debug.Log ("Player updated sort order to " + order);
			// Assumes the found object carries a GameCard.
			gameObject.GetComponent<GameCard> ()._sortingOrder = order;

		}
	}

	public static void UpdateLayer(NetworkInstanceId id, int layer) {
		GameObject.FindGameObjectWithTag ("LocalPlayer").GetComponent<Player> ().CmdUpdateLayer(id, layer);
	}

	[Command]
	public void CmdUpdateLayer(NetworkInstanceId id, int layer) {

		GameObject gameObject = NetworkServer.FindLocalObject (id);
		if (gameObject != null) {
			Debug.Log ("Updated Layer in Player to " + layer);
			gameObject.GetComponent<GameCard> ()._layer = layer;

			// After the layer changes, the set of connections observing the card is rebuilt, so a
			// visibility rule that depends on the layer takes effect right away.
			gameObject.GetComponent<NetworkIdentity>().RebuildObservers(true);

		}
	}

	public static void FlipCard(GameObject card) {
		if (!card.tag.Equals("Card")) {
			return;
		}

		NetworkIdentity playerId = GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<NetworkIdentity>();

		NetworkInstanceId cardId = card.GetComponent<NetworkIdentity> ().netId;

		GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<Player>().CmdFlipCard(cardId, playerId);
	}

	[Command] 
	public void CmdFlipCard (NetworkInstanceId cardId, NetworkIdentity player) {
		GameObject gameObject = NetworkServer.FindLocalObject(cardId);
		GameCard card = gameObject.GetComponent<GameCard> ();

		card.flipCard ();
	}

	//Note: This function does not disable ownership. Should be used when moving cards from one pile of cards to another.
	public static void ReturnCardToDeck(GameObject deck, GameObject card) {
		// Only the card's tag is checked; the deck argument is used as given.
		if (!card.tag.Equals("Card")) {
			return;
		}
		NetworkInstanceId cardId = card.GetComponent<NetworkIdentity> ().netId;
		NetworkInstanceId deckId = deck.GetComponent<NetworkIdentity> ().netId;
		GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<Player>().CmdReturnCardToDeck(cardId, deckId);
	}

	[Command] 
	public void CmdReturnCardToDeck (NetworkInstanceId cardId, NetworkInstanceId deckId) {
		GameObject deckObj = NetworkServer.FindLocalObject (deckId);
		GameObject cardObj = NetworkServer.FindLocalObject (cardId);

		// The card's GameCard data is added to the deck, and then the card object is destroyed on
		// the server and all clients. NetworkServer.Destroy is reached even when cardObj was not
		// found.
		if (cardObj) {
			GameCard card = cardObj.GetComponent<GameCard>();
			deckObj.GetComponent<GameDeck>().Add(card);
		}
		NetworkServer.Destroy (cardObj);
	}

	public static void AddCardToHand(GameObject card) {
		if (!card) {
			return;
		}
		NetworkInstanceId cardId = card.GetComponent<NetworkIdentity> ().netId;
		localPlayer.CmdAddCardToHand(localPlayer.gameObject.GetComponent<NetworkIdentity>(), cardId);
	}

	public static void RemoveCardFromHand(GameObject card) {
		if (!card) {
			return;
		}
		NetworkInstanceId cardId = card.GetComponent<NetworkIdentity> ().netId;
		localPlayer.CmdRemoveCardFromHand(localPlayer.gameObject.GetComponent<NetworkIdentity>(), cardId);
	}

	[Command]
	public void CmdAddCardToHand(NetworkIdentity player, NetworkInstanceId card) {
		HandRegistry registry = HandRegistry.GetInstance ();
		// The hand registry keys cards by the calling client's connection. Rebuilding observers
		// afterwards lets the card's visibility follow its new hand membership.
		registry.AddCard (connectionToClient, card);
		NetworkIdentity cardId = NetworkServer.FindLocalObject (card).GetComponent<NetworkIdentity> ();
		cardId.RebuildObservers (false);
	}

	[Command]
	public void CmdRemoveCardFromHand(NetworkIdentity player, NetworkInstanceId card) {
		HandRegistry registry = HandRegistry.GetInstance ();
		registry.RemoveCard (connectionToClient, card);
	}

	public static void UpdateHandCount(int count) {
		// The netId is sent along, but the command ignores it and writes the SyncVar on the object
		// it ran on.
		localPlayer.CmdUpdateHandCount (localPlayer.GetComponent<NetworkIdentity> ().netId, count);
	}

	[Command]
	public void CmdUpdateHandCount(NetworkInstanceId playerId, int count) {
		handCount = count;
	}

	public static void UpdateScore(int value, Player player) {
		// The score is set on the player object passed in, not necessarily on localPlayer.
		player.CmdUpdateScore (player.GetComponent<NetworkIdentity> ().netId, value);
	}

	[Command]
	public void CmdUpdateScore(NetworkInstanceId playerId, int value) {
		score = value;
	}

	[Command]
	public void CmdSetColor(Color value) {
		color = value;
	}

	public static void ForcePosition(GameObject obj, Vector3 pos) {
		localPlayer.CmdForcePosition (obj.GetComponent<NetworkIdentity> ().netId, pos);
	}

	[Command]
	public void CmdForcePosition(NetworkInstanceId id, Vector3 pos) {
		GameObject obj = NetworkServer.FindLocalObject (id);

		// The server moves the object first, then tells every client to move its copy to the same
		// place.
		obj.transform.position = pos;

		RpcForcePosition (id, pos);
	}

	[ClientRpc]
	public void RpcForcePosition (NetworkInstanceId objId, Vector3 pos) {
		GameObject obj = ClientScene.FindLocalObject (objId);
		// Clients that do not know the object skip the move.
		if (obj) {
			obj.transform.position = pos;
		}
	}

	public void UpdateColor(Color value) {
		// SyncVar hook: stores the value, then lets PlayerList refresh its display.
		color = value;
		PlayerList.GetInstance ().PlayerColorChange (this);
	}

	[Command]
	public void CmdSetName(string value) {
		username = value;
	}

	public void UpdateName(string value) {

		username = value;
		// Renames the scene object as well, so the player appears under its username in the
		// hierarchy.
		gameObject.name = value;
		PlayerList.GetInstance ().PlayerNameChange (this);
	}

	public void OnUpdateHandCount(int value) {
		handCount = value;
		PlayerList.GetInstance ().PlayerHandCountChange (this);
	}

	public void OnUpdateScore(int value) {
		score = value;
		PlayerList.GetInstance ().PlayerScoreChange (this);
	}

	static public void IncrementSortingOrder ()
	{
		localPlayer.CmdIncrementSortingOrder ();
	}

	[Command]
	public void CmdIncrementSortingOrder () {
		// Each call raises the shared field sorting order by 2; for example 10 becomes 12.
		FieldSort.field.currFieldSortingOrder = FieldSort.field.currFieldSortingOrder + 2;
	}

	static public void IncrementFieldPosition ()
	{
		localPlayer.CmdIncrementFieldPosition ();
	}

	[Command]
	public void CmdIncrementFieldPosition () {
		FieldPosition.instance.NextPosition ();
	}

	public static void PlaySound(SoundManager.SoundIds id){
		localPlayer.CmdPlaySound (id);
	}

	[Command]
	public void CmdPlaySound(SoundManager.SoundIds id){

		// The server relays the sound so that every client, including the sender, plays it.
		RpcPlaySound (id);
	}

	[ClientRpc]
	public void RpcPlaySound(SoundManager.SoundIds soundId) {
		SoundManager.instance.PlaySound (soundId);
	}
}
