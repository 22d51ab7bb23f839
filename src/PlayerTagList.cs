using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerTag {
    public string name;
    public Color color;
}

/// <summary>
/// Shows one tag per player and rebuilds all of them on every change reported by the shared player
/// list.
/// </summary>
public class PlayerTagList : MonoBehaviour, IPlayerListObserver {
    public List<Player> players;
    public GameObject playerTagPrefab;
    public Transform container;
    public GameObject display;

	// Use this for initialization
	void Start () {
        // Registration comes before the first refresh so that no join is missed between the two.
        PlayerList.GetInstance().Register(this);
        RefreshDisplay();
    }

    void Update() {

    }

    public void OnPlayerJoin(Player player) {
        players.Add(player);
        RefreshDisplay();
    }

    public void OnPlayerLeave(Player player) {
        players.Remove(player);
        RefreshDisplay();
    }

    public void OnPlayerNameChange(Player player) {
        RefreshDisplay();
    }

    public void OnPlayerColorChange(Player player) {
        RefreshDisplay();
    }

    public void OnPlayerHandCountChange(Player player) {
        RefreshDisplay();
    }

    public void OnPlayerScoreChange(Player player) {
        RefreshDisplay();
    }

    /// <summary>
    /// This method deletes the current list of player names and instantiate a new one from the player list.
    /// </summary>
    public void RefreshDisplay() {
        // Every tag is destroyed and rebuilt, so no tag keeps state between refreshes.
        RemoveButtons();
        AddButtons();
    }

    /// <summary>
    /// This method instantiates a string of player names.
    /// </summary>
    private void AddButtons() {
        for(int i = 0; i < players.Count; i++) {
            //instantiate an instance of a playerTag prefab
            GameObject instance = Instantiate(playerTagPrefab);
            //get an instance of the playerTagUI script component from the current instance of the playerTag object
            PlayerTagUI playerTag = instance.GetComponent<PlayerTagUI>();
            //the score controls of the tag act on the player the tag belongs to
            playerTag.ScoreUpdateScript.thisPlayer = players[i];
            // Before the local player exists no tag shows the arrows; its own join refreshes them.
            GameObject localPlayer = GameObject.FindGameObjectWithTag("LocalPlayer");
            Debug.Log(players[i].username + "localPlayer found: " + (localPlayer ? localPlayer.GetComponent<Player>().username : "none"));
            //if the name of a player in the current instance player list matches the local player,
            //then show the little arrow beside their player tag to indicate they are the local player
            if(localPlayer && players[i].username == localPlayer.GetComponent<Player>().username) {
                // Players are matched by username, so two players with the same name would both
                // show the local-player arrows.
                playerTag.ScoreUpdateScript.Arrows.SetActive(true);
            }
            //this sets the current instance to be the child of the playerTag parent container 
            instance.transform.SetParent(container);
            //this call sets player tags properties for things like name and color
            playerTag.Setup(players[i].username, players[i].handCount, players[i].score, players[i].color);
            //keep the player tag at depth zero
            instance.transform.position = new Vector3(instance.transform.position.x, instance.transform.position.y, 0);
        }
    }

    /// <summary>
    /// This method removes every player tag from the container.
    /// </summary>
    private void RemoveButtons() {
        // GetChild(0) is detached on each pass so that childCount drops; Destroy alone is deferred
        // and would leave the loop running forever.
        while (container.transform.childCount > 0) {
            GameObject toRemove = container.transform.GetChild(0).gameObject;
            toRemove.transform.SetParent(null);
            toRemove.SetActive(false);
            Destroy(toRemove);
        }
    }

    private void RemovePlayer(string name) {
        // Walking backwards keeps the indexes valid while RemoveAt removes every match.
        for (int i = players.Count - 1; i >= 0; i--) {
            if (players[i].name.Equals(name)) {
                players.RemoveAt(i);
            }
        }
    }
}
