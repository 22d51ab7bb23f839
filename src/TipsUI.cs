/*
 * Hides this panel's object when its close button is clicked, wiring the listener at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsUI : MonoBehaviour {
    public Button Close;
    // Use this for initialization
    void Start () {
        Close.onClick.AddListener(CloseThis);
    }

    private void CloseThis()
    {
        gameObject.SetActive(false);
    }
}
