/*
 * At start, lays out a face-up grid of cards from the GameCardFactory singleton: four rows of 13,
 * one row per suit code, then a row with two jokers and one "F" card. Each card is kept in a new
 * cards list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class SetupSpriteMapping : MonoBehaviour {

    public List<GameObject> cards;
    public GameCard cardPrefab;
    public NetworkManager netManager;
    
    private void StartNetworkManager() {
        netManager.StartHost();
        netManager.onlineScene = SceneManager.GetActiveScene().path;
    }

    private void Start() {
        cards = new List<GameObject>();
        string[] suits = {"C", "D", "H", "S" };
        float x;
        float y = 0;
        for(int j = 0; j < suits.Length; j++) {
            x = 0;
            for (int i = 0; i < 13; i++) {
                // Face values run from 1 to 13, so i = 0 gives 1 and i = 12 gives 13.
                Card c = new Card(i + 1, suits[j]);
                GameObject currentCard = GameCardFactory.GetInstance().GetCard(c);
                currentCard.transform.position = new Vector3(x, y, 0);
                // Marks the card as shown, so it is laid out face up.
                currentCard.GetComponent<GameCard>().shown = true;
                x++;
                cards.Add(currentCard);
            }
            // Rows are 1.5 units apart: the suit rows sit at y 0, -1.5, -3 and -4.5, and the loop
            // leaves y at -6 for the special-card row.
            y -= 1.5f;
        }
        
        // Special cards restart x at 0, so they land at x 0, 1 and 2 on the final row.
        x = 0;
        // The jokers use suit "J" with face values 0 and 1 to tell the two apart.
        Card joker = new Card(0, "J");
        GameObject jCard = GameCardFactory.GetInstance().GetCard(joker);
        jCard.transform.position = new Vector3(x, y, 0);
        jCard.GetComponent<GameCard>().shown = true;
        x++;
        cards.Add(jCard);

        Card joker2 = new Card(1, "J");
        GameObject j2Card = GameCardFactory.GetInstance().GetCard(joker2);
        j2Card.transform.position = new Vector3(x, y, 1);
        j2Card.GetComponent<GameCard>().shown = true;
        x++;
        cards.Add(j2Card);

        Card f1 = new Card(0, "F");
        GameObject f1Card = GameCardFactory.GetInstance().GetCard(f1);
        f1Card.transform.position = new Vector3(x, y, 0);
        f1Card.GetComponent<GameCard>().shown = true;
        x++;
        cards.Add(f1Card);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
