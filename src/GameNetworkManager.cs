/*
 * A NetworkManager that keeps HandRegistry matched to the players who join and leave. When a
 * connection drops, the server strips that connection's authority from cards and decks. Cards it
 * held in hand are moved up onto the field. On clients it records the last error code, loads the
 * error scene, and tells connect observers when the connection is made or lost.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GameNetworkManager : NetworkManager, IConnectObservable
{
    public enum States { Connected, Disconnect };
    public enum UserErrors { HOST_DISCONNECT, CLIENT_DISCONNECT };
    /// <summary>
    /// Raw code from the most recent OnClientError.
    /// </summary>
    public int lastError;
    /// <summary>
    /// A lost connection sets HOST_DISCONNECT and stopping the local client sets CLIENT_DISCONNECT;
    /// when both happen, the later call wins.
    /// </summary>
    public UserErrors lastUserError;
    private System.Collections.Generic.List<IConnectObserver> connectObservers = new System.Collections.Generic.List<IConnectObserver>();

    public override void OnClientError(NetworkConnection conn, int errorCode)
    {
        FadeScene.instance.loadScene("Scenes/NetworkError");
        Debug.Log("Client Network Error: " + errorCode + "\n");
        lastError = errorCode;
    }

    public override void OnServerError(NetworkConnection conn, int errorCode)
    {
        base.OnServerError(conn, errorCode);
        Debug.Log("Error " + errorCode + " occured on the server");
    }

    /// <summary>
    /// Falls back to 3.2 when no FieldPosition instance exists.
    /// </summary>
    private float GetOffset()
    {
        FieldPosition fp = FieldPosition.instance;
        float offset = 3.2f;
        if (fp != null)
        {
            offset = fp.offset;
        }
        return offset;
    }

    /// <summary>
    /// Only cards whose authority belongs to conn lose it. Of those, cards on the Hand layer are
    /// raised by offset, moved to the Field layer and have their glow hidden; for example, y of -4
    /// with offset 3.2 becomes -0.8.
    /// </summary>
    private void RemoveCardsFromHand(NetworkConnection conn)
    {
        float offset = GetOffset();

        GameObject[] cards = GameObject.FindGameObjectsWithTag("Card");
        foreach (GameObject card in cards)
        {
            NetworkIdentity cardNetworkIdentity = card.GetComponent<NetworkIdentity>();
            if (cardNetworkIdentity)
            {
                NetworkConnection owner = cardNetworkIdentity.clientAuthorityOwner;
                if (owner != null && owner.Equals(conn))
                {
                    cardNetworkIdentity.RemoveClientAuthority(conn);
                    GameCard gameCard = card.GetComponent<GameCard>();
                    if (gameCard.sortingLayerName.Equals("Hand"))
                    {
                        Vector3 currentPos = card.transform.position;
                        card.transform.position = new Vector3(currentPos.x, currentPos.y + offset, currentPos.z);
                        gameCard.sortingLayerName = "Field";
                        GlowBehaviour glow = card.GetComponent<GlowBehaviour>();
                        if(glow != null){
                            glow.visible = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Releases conn's authority over every tagged object it owns; OnServerDisconnect uses it for
    /// decks.
    /// </summary>
    private void RemoveAuthorityFromObjectsWithTag(NetworkConnection conn, string tag)
    {
        GameObject[] decks = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject deck in decks)
        {
            NetworkIdentity deckNetworkIdentity = deck.GetComponent<NetworkIdentity>();
            if (deckNetworkIdentity)
            {
                NetworkConnection owner = deckNetworkIdentity.clientAuthorityOwner;
                if (owner != null && owner.Equals(conn))
                {
                    deckNetworkIdentity.RemoveClientAuthority(conn);
                }
            }
        }
    }

    /// <summary>
    /// Registry, cards and decks are all cleared before the base handler runs, so the leaver's
    /// objects are no longer tied to the connection when it is cleaned up.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection conn)
    {

        HandRegistry.GetInstance().RemovePlayer(conn);
        RemoveCardsFromHand(conn);
        RemoveAuthorityFromObjectsWithTag(conn, "Deck");
        base.OnServerDisconnect(conn);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        // The base call runs first so the player object exists before the registry records the
        // connection.
        base.OnServerAddPlayer(conn, playerControllerId);
        HandRegistry.GetInstance().AddPlayer(conn);
    }

    public override void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
    {
        HandRegistry.GetInstance().RemovePlayer(conn);
        base.OnServerRemovePlayer(conn, player);
    }

    /// <summary>
    /// Unlike GameDeck.Register, this adds duplicates.
    /// </summary>
    public void Register(IConnectObserver observer)
    {
        connectObservers.Add(observer);
    }

    public void Unregister(IConnectObserver observer)
    {
        connectObservers.Remove(observer);
    }

    private void NotifyStateChange(States newState)
    {
        // Iterates a copy so observers can unregister during the callback.
        foreach (IConnectObserver observer in connectObservers.ToArray())
        {
            observer.OnConnectionStateChange(newState);
        }
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        NotifyStateChange(States.Disconnect);
        lastUserError = UserErrors.HOST_DISCONNECT;
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        base.OnClientConnect(conn);
        NotifyStateChange(States.Connected);
    }

    public override void OnStopClient()
    {
        base.OnStopClient();
        NotifyStateChange(States.Disconnect);
        lastUserError = UserErrors.CLIENT_DISCONNECT;
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
        // Called only so the registry exists from server start.
        HandRegistry.GetInstance();
    }
}
