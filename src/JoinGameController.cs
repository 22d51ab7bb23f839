using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Checks the name and colour, then joins the chosen server or saves the choices and goes back.
/// </summary>
public class JoinGameController : MonoBehaviour {
    public GameObject nameField;
    public GameObject pickColourScript;
    public GameObject noNameEntered;
    public GameObject noColourSelected;
    public GameObject colourSection;
    public GameObject nameSection;
    Color pickedColour;
    // Use this for initialization
    void Start () {
        nameField.GetComponent<InputField>().text = PlayerPrefs.GetString("playerName");
    }

    NetworkManager net;

    /// <summary>
    /// This is the main method for the class, it controls the scene transitions for the class.
    /// </summary>
    /// <param name="scenePath">the scene name the button will call to</param>
    public void NextScene(string scenePath) {
        pickedColour = pickColourScript.GetComponent<GetGlowColour>().selectedColour;

        // A fully transparent black colour counts as no colour picked.
        if (checkInfo() && scenePath == "Scenes/physics" && pickedColour != new Color(0, 0, 0, 0)) {

            GameObject manager = GameObject.Find("NetworkManager");
            net = manager.GetComponent<NetworkManager>();
            GameSettings settings = manager.GetComponent<GameSettings>();
            settings._color = pickedColour;
            settings._username = nameField.GetComponent<InputField>().text;
            // The address was stored earlier by the server selection screen.
            net.networkAddress = settings.address;

            FadeScene.instance.FadeOutNetwork((state) => {
                // When the connection drops, the fade sends the player back to the server list.
                if (state == GameNetworkManager.States.Disconnect) {
                    return "scenes/JoinServer_UI";
                }
                return string.Empty;
            });

            StartCoroutine(WaitForFadeOut());
        } else {
            
        }

        // Leaving for the server list stores any valid name and colour for the next visit.
        if (scenePath == "Scenes/JoinServer_UI") {
            if (checkInfo()) {
                PlayerPrefs.SetString("playerName", nameField.GetComponent<InputField>().text);
            }
            if (pickedColour != new Color(0, 0, 0, 0)) {
                PlayerPrefs.SetString("playerColor", ColorStringConverter.ColorToString(pickedColour));
            }
            FadeScene.instance.loadScene(scenePath);
        }

        // The error checks run apart from the join branch, so missing name and missing colour can
        // both show at once.
        if (!checkInfo() && scenePath != "Scenes/JoinServer_UI") {
            StartCoroutine(errorDisplay(noNameEntered));
            Debug.Log("No Name");
        }

        if (pickedColour == new Color(0, 0, 0, 0) && scenePath != "Scenes/JoinServer_UI") {
            StartCoroutine(errorDisplay(noColourSelected));
            Debug.Log("No Colour");
        }
    }

    private IEnumerator WaitForFadeOut() {
        yield return new WaitUntil(() => !FadeScene.instance.fadeOut);
        // The client starts only after the fade-out ends.
        net.StartClient();
    }

    /// <summary>
    /// This method checks for correct input.
    /// </summary>
    /// <returns>true if a name has been entered</returns>
    private bool checkInfo() {
        // A name made only of spaces still passes this check.
        if (nameField.GetComponent<InputField>().text == string.Empty) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This method displays error messages upon incorrect input.
    /// </summary>
    /// <param name="obj">error message object</param>
    /// <returns>how long the error message will be active for</returns>
    private IEnumerator errorDisplay(GameObject obj) {
        obj.SetActive(true);
        // The error message stays visible for 6 seconds.
        yield return new WaitForSeconds(6);
        obj.SetActive(false);
    }
}
