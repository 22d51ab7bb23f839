using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises or lowers the score of the player whose tag holds these buttons.
/// </summary>
public class ScoreUpdate : MonoBehaviour {
    public Text TextBox;
    /// <summary>
    /// The field is static and shared by every tag, but it is reloaded from the player before each
    /// change.
    /// </summary>
    public static int scoreNum = 0;
    public Button up;
    public Button down;
    public Player thisPlayer;
    public GameObject Arrows;

    // Use this for initialization
    void Start () {
        TextBox = this.GetComponent<Text>();
        up.onClick.AddListener(incrementScore);
        down.onClick.AddListener(decrementScore);
    }

    /// <summary>
    /// This method increments the players score while the number is not 999, updates the local score, and then calls to have the score updated over the network.
    /// </summary>
    void incrementScore() {
        scoreNum = thisPlayer.score;
        // The score stays between -99 and 999; at a limit a click resends the same value.
        if (scoreNum < 999) {
            scoreNum++;
        }
        // The text is changed at once, before the network update comes back.
        TextBox.text = scoreNum.ToString();
        Player.UpdateScore(scoreNum, thisPlayer);
    }

    /// <summary>
    /// This method decrements the players score while the number is not -99, updates the local score, and then calls to have the score updated over the network.
    /// </summary>
    void decrementScore() {
        scoreNum = thisPlayer.score;
        if (scoreNum > -99) {
            scoreNum--;
        }
        TextBox.text = scoreNum.ToString();
        Player.UpdateScore(scoreNum, thisPlayer);
    }
}
