using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is the main game controller and as such is used to control a majority of the games actions
/// </summary>
public class GameController : MonoBehaviour {
    /// <summary>
    /// Enables overlay state for in game menu
    /// </summary>
    private bool showOverlay = false;

    public GameObject HostLeaveNotification;

    public GameObject DeckPrefab;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them
    /// </summary>
    [SerializeField]
    private GameObject menu;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them  
    /// </summary>
    [SerializeField]
    private GameObject backDrop;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them  
    /// </summary>
    [SerializeField]
    private GameObject backDrop2;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them
    /// </summary>
    [SerializeField]
    private GameObject helpButton;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them
    /// </summary>
    [SerializeField]
    private GameObject instructions;

    /// <summary>
    /// Allows objects to be serialized so a custom inspector can be used to modify them
    /// </summary>
    [SerializeField]
    private GameObject playerList;

    /// <summary>
    /// Variable to keep track of the different menu states
    /// </summary>
    private bool showPlayerList = false;

    /// <summary>
    /// NetworkManager variable
    /// </summary>
    private NetworkManager netMan;

    /// <summary>
    /// Variable for the NetworkManager game object
    /// </summary>
    private GameObject networkManager;

    private bool paused = false;

    /// <summary>
    /// This method causes the in game menu to show
    /// </summary>
    public void ShowOverlay() {
        // The flag is set here as well as in ToggleOverlay so that calling ShowOverlay directly
        // keeps the toggle state in step.
        showOverlay = true;
        RectTransform rt = menu.GetComponent<RectTransform>();
        // Anchoring to the top-right corner and zeroing the local position slides the menu into
        // view; CloseOverlay reverses this with a top-left anchor and an 88 unit offset.
        rt.anchorMin = new Vector2(1, 1);
        rt.anchorMax = new Vector2(1, 1);
        rt.localPosition = Vector3.zero;

        backDrop.SetActive(true);
        backDrop2.SetActive(true);
        helpButton.SetActive(true);
        // Only one panel is open at a time, so opening the menu closes the instructions and the
        // player list.
        closeInstructions();
        ClosePlayerList();
    }

    /// <summary>
    /// This method hides the in game menu
    /// </summary>
    public void CloseOverlay() {
        showOverlay = false;
        RectTransform rt = menu.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 1);
        rt.anchorMax = new Vector2(0, 1);
        // The 88 unit x offset together with the top-left anchor is the closed position of the
        // menu.
        rt.localPosition = new Vector3(88, 0, 0);

        backDrop.SetActive(false);
        backDrop2.SetActive(false);
        helpButton.SetActive(false);
    }

    /// <summary>
    /// This method hides or shows the in game menu
    /// </summary>
    public void ToggleOverlay() {
        // The flag is flipped first, and ShowOverlay or CloseOverlay then sets it again to the
        // same value.
        showOverlay = !showOverlay;

        if (showOverlay) {
            ShowOverlay();
        } else {
            CloseOverlay();
        }
    }

    /// <summary>
    /// This methid shows the games instructions and set the UI state
    /// </summary>
    public void showInstructions() {
        // Closing the overlay first keeps the menu and its backdrops from staying over the
        // instructions.
        CloseOverlay();
        instructions.SetActive(true);
        ClosePlayerList();
    }

    /// <summary>
    /// This method closes the game instructions scene and sets the UI state.
    /// </summary>
    public void closeInstructions() {
        instructions.SetActive(false);
    }

    /// <summary>
    /// This metod displays the playerList and sets the UI state
    /// </summary>
    public void ShowPlayerList() {
        showPlayerList = true;
        playerList.SetActive(true);
        closeInstructions();
        CloseOverlay();
    }

    /// <summary>
    /// This method closes the player list and sets the UI state
    /// </summary>
    public void ClosePlayerList() {
        showPlayerList = false;
        playerList.SetActive(false);
    }

    /// <summary>
    /// This method toggles the play list between showing and closed
    /// </summary>
    public void TogglePlayerList() {
        // The flag is flipped before branching; ShowPlayerList and ClosePlayerList then set it
        // again to match.
        showPlayerList = !showPlayerList;

        if (showPlayerList) {
            ShowPlayerList();
        } else {
            ClosePlayerList();
        }
    }

    public void tryToLeave() {
        netMan = NetworkManager.singleton;
        // A host leaving ends the table for everyone, so the host is shown a confirmation notice
        // instead of leaving at once.
        if (netMan.GetComponent<NetworkDiscovery>().isServer) {
            HostLeaveNotification.SetActive(true);
        } else {
            leave();
        }
    }

    public void leave() {
        prepToLeave();
        // The callback returns an empty scene name for every network state, so the fade itself
        // picks no scene to load.
        FadeScene.instance.FadeOutNetwork((state) => string.Empty);
        StartCoroutine("WaitForFadeOut");
    }

    private IEnumerator WaitForFadeOut() {
        // The network is shut down only after the fade-out finishes, so the shutdown is hidden
        // behind the fade.
        yield return new WaitUntil(() => !FadeScene.instance.fadeOut);
        LeaveGame();
    }

    private void prepToLeave() {
        netMan = NetworkManager.singleton;
        // This must run before LeaveGame, which uses both references without checking them for
        // null.
        networkManager = GameObject.FindGameObjectWithTag("NetworkManager");
    }

    private void LeaveGame() {
        // StopHost also covers a client, so one call works for either role.
        netMan.StopHost();
        NetworkDiscovery discovery = networkManager.GetComponent<NetworkDiscovery>();
        // Only a host broadcasts discovery, so a client skips StopBroadcast.
        if ((discovery != null) && discovery.isServer) {
            discovery.StopBroadcast();
        }
    }

    /// <summary>
    /// Method to declare the fact the player has returned from a game and thus to show ads.
    /// </summary>
    void Start () {
        // The home screen reads this flag to decide whether to show an interstitial ad.
        HomeController.wasInGame = true;
        // Stops the device from sleeping while you're playing the game.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    private void OnApplicationPause(bool pauseStatus) {
        // Only a real pause is recorded; the startup call and the resume call pass false.
        if (pauseStatus) {
            paused = true;
        }
    }

    private void OnDestroy() {
        // The shared player list is released when the game scene goes away.
        PlayerList.Free();
    }

    private void OnApplicationFocus(bool hasFocus) {
        // Returning from a pause leaves the game, because the connection cannot be assumed to have
        // survived.
        if (paused) {
            paused = false;
            leave();
        }
    }
}
