/*
 * Copies the server address chosen on the server list into the shared game settings and moves on
 * only when one has been chosen, otherwise flashing an error label for six seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class SelectGameController : MonoBehaviour {
    public Canvas canvasObject;
    public GameObject findGameObj;

    private FindGames locator;

    public GameObject noAddressError;

    // Use this for initialization
    void Start () {
        locator = findGameObj.GetComponent<FindGames>();

    }

    public void NextScene(string scenePath) {

        GameObject manager = GameObject.Find("NetworkManager");
        GameSettings settings = manager.GetComponent<GameSettings>();

        // The static address stays empty until a server button has been clicked.
        settings.address = ServerDisplay.serverAddress;

        if (settings.address != string.Empty) {
            FadeScene.instance.loadScene(scenePath);
        } else {
            // Starts the coroutine by name, passing the label as its argument.
            StartCoroutine("errorDisplay", noAddressError);
        }
    }

    public void Back(string scenePath) {
        FadeScene.instance.loadScene(scenePath);
    }

    private IEnumerator errorDisplay(GameObject obj) {
        obj.SetActive(true);
        yield return new WaitForSeconds(6);
        obj.SetActive(false);
    }
}
