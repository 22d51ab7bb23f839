/*
 * Lazily created singleton that loads the card prefab and builds card objects from either a Card
 * value or a code string. The constructor itself stores the instance, which is why GetInstance can
 * discard the new object.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class GameCardFactory : Object {
    private static GameCardFactory instance;
    public GameObject cardPrefab;
    private SpriteSheetMap map;
    private readonly string[] suits = { "H", "S", "D", "C" };

    public GameCardFactory() {
        instance = this;
        cardPrefab = Resources.Load<GameObject>("Prefab/BaseCard");
    }

    public static GameCardFactory GetInstance() {
        if(instance == null) {
            new GameCardFactory();
        }
        return instance;
    }

    public GameObject GetCard(Card card) {
        GameObject cardObject = Instantiate(cardPrefab);
        GameCard script = cardObject.GetComponent<GameCard>();
        script.card = card;
        return cardObject;
    }

    public GameObject GetCard(string type) {
        // Splits a code into the shortest leading word run and the digits after it, so "H10" gives
        // suit "H" and value 10.
        Regex r = new Regex(@"^(?<suit>\w+?)(?<value>\d+)");
        Match m = r.Match(type);

        int value = int.Parse(m.Result("${value}"));
        string suit = m.Result("${suit}");

        Card card = new Card(suit, value);
        return GetCard(card);
    }
}
