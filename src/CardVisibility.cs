using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A card in a player's hand is seen by that player only; any other card is seen by everyone.
/// </summary>
public class CardVisibility : NetworkBehaviour {

    private NetworkConnection HandOwner() {
        return HandRegistry.GetInstance().GetOwner(GetComponent<NetworkIdentity>().netId);
    }

    public override bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize) {
        NetworkConnection owner = HandOwner();
        if (owner != null) {
            observers.Add(owner);
            return true;
        }
        foreach (NetworkConnection conn in NetworkServer.connections) {
            if (conn != null) {
                observers.Add(conn);
            }
        }
        return true;
    }

    public override bool OnCheckObserver(NetworkConnection conn) {
        NetworkConnection owner = HandOwner();
        return owner == null || owner == conn;
    }

    public override void OnSetLocalVisibility(bool vis) {
        GetComponent<SpriteRenderer>().enabled = vis;
    }
}
