using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Server side: the cards each connection holds in its hand.
/// </summary>
public class HandRegistry {
    private static HandRegistry instance;
    private Dictionary<NetworkConnection, List<NetworkInstanceId>> hands = new Dictionary<NetworkConnection, List<NetworkInstanceId>>();

    public static HandRegistry GetInstance() {
        if (instance == null) {
            instance = new HandRegistry();
        }
        return instance;
    }

    public void AddPlayer(NetworkConnection conn) {
        hands[conn] = new List<NetworkInstanceId>();
    }

    public void RemovePlayer(NetworkConnection conn) {
        hands.Remove(conn);
    }

    public void AddCard(NetworkConnection conn, NetworkInstanceId card) {
        hands[conn].Add(card);
    }

    public void RemoveCard(NetworkConnection conn, NetworkInstanceId card) {
        hands[conn].Remove(card);
    }

    /// <summary>
    /// The connection whose hand holds the card, or null when it is in no hand.
    /// </summary>
    public NetworkConnection GetOwner(NetworkInstanceId card) {
        foreach (KeyValuePair<NetworkConnection, List<NetworkInstanceId>> hand in hands) {
            if (hand.Value.Contains(card)) {
                return hand.Key;
            }
        }
        return null;
    }
}
