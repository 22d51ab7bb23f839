/*
 * Routes the name-and-colour screens to their next scene according to which scene is active. On
 * New_UI a valid name and colour start network discovery and a host before loading the game; on
 * Join_UI they join the first discovered server instead. Missing input shows error labels for six
 * seconds, and any other scene simply loads the requested path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class UITransition : MonoBehaviour {
    public GameObject nameField;
    public GameObject noNameEntered;
    public GameObject unableToStartHost;
    public Canvas canvasObject;
    public GameObject noColourSelected;
    public GameObject colourSection;
    public GameObject nameSection;
    public GameObject pickColourScript;
    Color pickedColour;

    // Use this for initialization
    void Start () {
        // The prefab fields are replaced by live instances, so errorDisplay later toggles the
        // copies parented under each section.
        noNameEntered = Instantiate(noNameEntered);
        noNameEntered.transform.SetParent(nameSection.transform);
        // The label sits 20 units below its section's origin.
        noNameEntered.GetComponent<RectTransform>().localPosition = new Vector3(0, -20);
        noNameEntered.GetComponent<RectTransform>().localScale = Vector3.one;

        noColourSelected = Instantiate(noColourSelected);
        noColourSelected.transform.SetParent(colourSection.transform);
        // Placed 120 units right of and 35 below the colour section's origin.
        noColourSelected.GetComponent<RectTransform>().localPosition = new Vector3(120, -35);
        noColourSelected.GetComponent<RectTransform>().localScale = Vector3.one;

        Debug.Log("Currently Selected Colour: " + pickedColour);

    }

    public void NextScene(string scenePath) {
        string activeSceneName = SceneManager.GetActiveScene().name;

        Debug.Log(activeSceneName);
        if (activeSceneName == "New_UI") {

            pickedColour = pickColourScript.GetComponent<GetGlowColour>().selectedColour;

            // A fully transparent black colour stands for no colour picked, so hosting needs a
            // non-empty name, a picked colour and the game scene as target.
            if (checkInfo() && scenePath == "Scenes/physics" && pickedColour != new Color(0, 0, 0, 0)) {
                GameObject manager = GameObject.Find("NetworkManager");
                if (manager != null) {
                    Debug.Log("Started Host");
                    manager.GetComponent<NetworkDiscovery>().Initialize();
                    manager.GetComponent<NetworkDiscovery>().StartAsServer();
                    // Discovery starts before the host; with no manager found the scene stays.
                    manager.GetComponent<NetworkManager>().StartHost();
                    FadeScene.instance.loadScene(scenePath);
                } else {
                    Debug.Log("Unable to find netManger");
                    StartCoroutine(errorDisplay(unableToStartHost));
                }

            }
            // These checks run even after a failed host attempt, so both labels can show at once;
            // the Home_UI target is exempt.
            if (!checkInfo() && scenePath != "Scenes/Home_UI") {
                StartCoroutine(errorDisplay(noNameEntered));
            }

            if (pickedColour == new Color(0, 0, 0, 0) && scenePath != "Scenes/Home_UI") {
                StartCoroutine(errorDisplay(noColourSelected));

            }

        } else if (activeSceneName == "Join_UI") {
            pickedColour = pickColourScript.GetComponent<GetGlowColour>().selectedColour;
            if (checkInfo() && scenePath == "Scenes/physics" && pickedColour != new Color(0, 0, 0, 0)) {
                GameObject manager = GameObject.Find("NetworkManager");
                NetworkManager net = manager.GetComponent<NetworkManager>();
                GameObject findGameObj = GameObject.Find("ClientNetworkDiscovery");
                FindGames locator = findGameObj.GetComponent<FindGames>();
                // Reads the servers found by the ClientNetworkDiscovery object in the join scene.
                LocalServer[] servers = locator.GetLocalServers();
                // Without a server list selection, the first server discovered is joined; with
                // none, the scene stays.
                if (servers.Length > 0) {
                    net.networkAddress = servers[0].address;
                    net.StartClient();
                    FadeScene.instance.loadScene(scenePath);
                }

            }

            // Going back to the server list loads whether or not a name or colour was given.
            if (scenePath == "Scenes/JoinServer_UI") {
                FadeScene.instance.loadScene(scenePath);
            }

            if (!checkInfo() && scenePath != "Scenes/JoinServer_UI") {
                StartCoroutine(errorDisplay(noNameEntered));
            }
            if (pickedColour == new Color(0, 0, 0, 0) && scenePath != "Scenes/JoinServer_UI") {
                StartCoroutine(errorDisplay(noColourSelected));
            }
        } else {
            // Scenes other than the two setup screens need no validation.
            FadeScene.instance.loadScene(scenePath);
        }
    }

    /// <summary>
    /// Only an empty field fails; a name made of spaces passes.
    /// </summary>
    private bool checkInfo() {
        if (nameField.GetComponent<InputField>().text == string.Empty) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Overlapping calls for one label each run their own timer, so the earliest to finish hides it
    /// while later ones are still counting.
    /// </summary>
    private IEnumerator errorDisplay(GameObject obj) {
        obj.SetActive(true);
        yield return new WaitForSeconds(6);
        obj.SetActive(false);
    }
}
