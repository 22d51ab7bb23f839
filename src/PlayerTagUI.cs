using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays one player's name, hand size, score and colour.
/// </summary>
public class PlayerTagUI : MonoBehaviour {
    public Text shownName;
    public Text shownHandSize;
    public Image handCountImage;
    public Image nameImage;
    public Text shownScore;
    public ScoreUpdate ScoreUpdateScript;

    // Use this for initialization
    void Start () {
        //this sets the position of the player tag to be in the middle of the screen so the arrow can properly show up
        this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        // The scale is reset to one, since a tag reparented into the layout may otherwise keep a
        // different scale.
        this.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// This method takes in attributes about a player and relays them to the player tag they are assigned to display this information
    /// </summary>
    /// <param name="name">name of the player the player tag belongs to</param>
    /// <param name="handSize">the current number of cards the player owns</param>
    /// <param name="score">the current score of the player</param>
    /// <param name="color">the generated color of the player</param>
    public void Setup(string name, int handSize, int score, Color color) {
        shownName.text = name;
        shownHandSize.text = handSize.ToString();
        shownScore.text = score.ToString();
        // The name panel and the hand count panel both take the player's colour.
        nameImage.color = color;
        handCountImage.color = color;
    }
}
