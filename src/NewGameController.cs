using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/// <summary>
/// Checks the name and colour, then starts hosting and advertises the game on the local network.
/// </summary>
public class NewGameController : MonoBehaviour {
    public GameObject pickColourScript;
    Color pickedColour;
    public GameObject nameField;
    public Canvas canvasObject;
    public GameObject noNameEntered;
    public GameObject unableToStartHost;
    public GameObject noColourSelected;

    private NetworkManager netManager;
    private NetworkDiscovery discovery;

    // Use this for initialization
    void Start () {
        nameField.GetComponent<InputField>().text = PlayerPrefs.GetString("playerName");
    }

    public void NextScene(string scenePath) {
        pickedColour = pickColourScript.GetComponent<GetGlowColour>().selectedColour;

        if (checkInfo() && scenePath == "Scenes/physics" && pickedColour != new Color(0,0,0,0)) {
            netManager = NetworkManager.singleton;
            
            if (netManager == null) {
                Debug.Log("Unable to find netManger");
                StartCoroutine(errorDisplay(unableToStartHost));
                return;
            }
            GameSettings settings = netManager.GetComponent<GameSettings>();
            discovery = netManager.GetComponent<NetworkDiscovery>();
            settings._color = pickedColour;
            settings._username = nameField.GetComponent<InputField>().text;
            // The game is advertised under the player's name, so a player named Sam would
            // broadcast "Sam's Game".
            settings.serverName = settings.username + "'s Game";
            Debug.Log("Started Host");

            // Initialize takes up the broadcast payload, so the server name is set before it.
            discovery.broadcastData = settings.serverName;
            discovery.Initialize();
            // Discovery hands found servers to the NetworkManager.
            discovery.useNetworkManager = true;
            discovery.StartAsServer();
            
            FadeScene.instance.FadeOutNetwork((x) => string.Empty);
            StartCoroutine(WaitForFadeOut());
        }
        // Leaving for the home screen stores any valid name and colour for the next visit.
        if (scenePath == "Scenes/Home_UI") {

            if (checkInfo()) {
                PlayerPrefs.SetString("playerName", nameField.GetComponent<InputField>().text);
            }
            if (pickedColour != new Color(0, 0, 0, 0)) {
                PlayerPrefs.SetString("playerColor", ColorStringConverter.ColorToString(pickedColour));
                Debug.LogWarning(ColorStringConverter.ColorToString(pickedColour));
            }
            FadeScene.instance.loadScene(scenePath);
        }

        if (!checkInfo() && scenePath != "Scenes/Home_UI") {
            StartCoroutine(errorDisplay(noNameEntered));
        }

        if (pickedColour == new Color(0, 0, 0, 0) && scenePath != "Scenes/Home_UI") {
            StartCoroutine(errorDisplay(noColourSelected));
        }
    }

    private bool checkInfo() {
        if (nameField.GetComponent<InputField>().text == string.Empty) {
            return false;
        }

        return true;
    }

    private IEnumerator WaitForFadeOut() {
        yield return new WaitUntil(() => !FadeScene.instance.fadeOut);
        // StartHost returns null when hosting fails; the game is then no longer advertised and the
        // screen fades back in so the player can try again.
        NetworkClient client = netManager.StartHost();
        if (client == null) {
            discovery.StopBroadcast();
            yield return FadeScene.instance.FadeIn();
            yield return null;
        }
    }

    /// <summary>
    /// This method displays error messages when user input is not valid.
    /// </summary>
    /// <param name="obj">error text</param>
    /// <returns>how long the error message should be active for</returns>
    private IEnumerator errorDisplay(GameObject obj) {
        obj.SetActive(true);
        yield return new WaitForSeconds(6);
        obj.SetActive(false);
    }
}
