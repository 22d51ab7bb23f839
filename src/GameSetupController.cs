/*
 * Instantiates the game prefab that matches the saved setup preference; any other value
 * instantiates nothing.
 */
using UnityEngine;

public class GameSetupController : MonoBehaviour {

    public GameObject kingsCup;
    public GameObject ridethebus;


	// Use this for initialization
	void Start () {

        if (PlayerPrefs.GetString("setup") == "setup_kingscup") { 
           Instantiate(kingsCup);
        }
        
        if (PlayerPrefs.GetString("setup") == "setup_ridethebus") { 
            Instantiate(ridethebus);
        }
        
		
	}
}
