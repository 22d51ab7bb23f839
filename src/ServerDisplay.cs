using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;



/// <summary>
/// Keeps one button per server found on the local network, refreshing the list every second.
/// </summary>
public class ServerDisplay : MonoBehaviour {
	public GameObject ClientNetworkDiscovery;
	public FindGames findGames;
	public Button serverDisplayButton;
    public GameObject verticalLayoutForButtons;
	public GameObject lookingForGamesText;
	public static string serverAddress = string.Empty;
	private string serverName = string.Empty;
	private Button lastSelectedButton;
	public Color selectedColor;
	public Color unselectedColor;
	public GameObject advancedUIScript;
    private List<Button> serverButtons = new List<Button>();
	// Use this for initialization
	void Start () {
		// The static address is cleared so that a choice made on an earlier visit is not reused.
		serverAddress = string.Empty;
		WaitAndUpdate();
	}

	private void WaitAndUpdate() {
        //all game buttons to keep. Add button that currently exist to this list if they are currently being discovered
        List<Button> listToKeep = new List<Button>();
        //STEP 1: find all servers on the network
        for (int x = 0; x < findGames.GetLocalServers().Length; x++) {
			serverName = findGames.GetLocalServers()[x].name;
            //STEP 2: check if we have buttons for each player if not added them to the list
            if (serverButtons.FindAll(myItem => myItem.GetComponentInChildren<Text>().text == serverName).Count == 0) {
                serverButtons.Add(instantiateButton());
            }//STEP 3: set flag to keep active buttons
            listToKeep.Add(serverButtons.Find(myItem => myItem.GetComponentInChildren<Text>().text == serverName));
        }
        //STEP 4: remove buttons not in keep list
        new List<Button>(serverButtons).ForEach(delegate (Button obj) {
            //find all instances that the button isn't needed to be kept
            if (listToKeep.FindAll(currButtons => currButtons == obj).Count == 0) {
                serverButtons.Remove(obj);
                Destroy(obj.gameObject);
            }
        });
        StartCoroutine(Wait());
    }

	//deselect prevous button
	public void deselectLastButton(){
		//execute only if not the first game found
		if (lastSelectedButton != null) {
			lastSelectedButton.GetComponent<Image>().color = unselectedColor;
		}
	}
	
	void setServerAddress(string server) {
		for (int i = 0; i < findGames.GetLocalServers().Length; i++) {
			if (server == findGames.GetLocalServers()[i].name) {
				// Only the first server with a matching name is used.
				serverAddress = findGames.GetLocalServers()[i].address;
				Debug.Log("ServerAddress set for " + server + " to address: " + serverAddress); 
                return;
			}

		}

	}
	
	void selectButton(Button selectedButton) {
        
        // An open advanced panel is closed when a server is picked.
        if (advancedUIScript.GetComponent<AdvancedUI>().advancedInfo.activeSelf){
            advancedUIScript.GetComponent<AdvancedUI>().toggleAdvanced();
        }
		//execute only if not the first game found
		if (lastSelectedButton != null) {
			lastSelectedButton.GetComponent<Image>().color = unselectedColor;
		}


		selectedButton.GetComponent<Image>().color = selectedColor;
		lastSelectedButton = selectedButton;
    }
	
	private Button instantiateButton(){
		// The waiting text is hidden once any server has been found.
		lookingForGamesText.SetActive(false);
		//instantiate prefab
		Button tempButton = Instantiate(serverDisplayButton);
		//make sure button name is the same as the name of the server it corrosponds to
		tempButton.name = serverName;
		tempButton.transform.parent = verticalLayoutForButtons.transform;
		tempButton.transform.localScale = Vector3.one;
		tempButton.GetComponentInChildren<Text>().text = serverName;

		tempButton.onClick.AddListener( () => {
				// The label is read when the button is clicked, so the address is found by the
				// name shown at that moment.
				setServerAddress(tempButton.GetComponentInChildren<Text>().text);
			});
		//Provide visual feedback that specific server was selected
		tempButton.onClick.AddListener( () => {
				selectButton(tempButton);
			});

		return tempButton;
	}
	private IEnumerator Wait(){
			// This reschedules itself, so the list refreshes every second while the object is
			// active.
			yield return new WaitForSeconds(1);
			WaitAndUpdate();
	}
}
