/*
 * Networked behaviour that declares CmdSetupDecks, a UNet [Command] that runs on the server when a
 * client calls it, next to fields for cards, prefabs and a network manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SetupDeckTest : NetworkBehaviour {
    public List<GameObject> cards;
    public GameCard cardPrefab;
    public NetworkManager netManager;

    public GameObject deckPrefab;

    [Command]
    public void CmdSetupDecks() {
        
    }

    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }

    void UNetVersion() {
    }
}
