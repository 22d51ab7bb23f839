/*
 * Every two seconds, gets the discovered local servers from the FindGames component on gameScout.
 * It writes their names into activeGames, one per line, or a placeholder message when there are
 * none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoinController : MonoBehaviour {

    public Text activeGames;
    public GameObject gameScout;
    FindGames findGame;
	// Use this for initialization
	void Start () {
        findGame = gameScout.GetComponent<FindGames>();
        // Started by name; the loop never ends on its own and stops only when the object is
        // deactivated or destroyed.
        StartCoroutine("UpdateText");
        
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    IEnumerator UpdateText()
    {
        while (true)
        {
            LocalServer[] servers = findGame.GetLocalServers();
            string names = string.Empty;
            foreach (LocalServer s in servers)
            {
                // Each name ends with a newline, so the text ends with a trailing line break.
                names += s.name + "\n";
            }
            if (servers.Length > 0)
            {
                activeGames.text = names;
            }
            else
            {
                activeGames.text = "No active games :(";
            }
            yield return new WaitForSeconds( 2);
        
        }

        

    }

    
}
