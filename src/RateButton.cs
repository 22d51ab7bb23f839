using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour {
    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(Rate);
    }
	
	/// <summary>
	/// Opens the Play Store page of the app through the market scheme.
	/// </summary>
	public void Rate() {
        // Opens the Google Play store to the given game ID.
        Application.OpenURL("market://details?id=" + "com.melsavo.deckofcards");
    }
}
