/*
 * Each frame, copies the InputField's focus state into InputfieldSlideScreen.InputFieldActive. In
 * frames where that flag was still false, it also flips hasUpdated; the slide screen moves the
 * canvas only when it sees hasUpdated false.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldFocused : MonoBehaviour {

	private InputfieldSlideScreen slideScreen;

    public InputField inputField;

	// Use this for initialization
	void Start () {
		slideScreen = GetComponent<InputfieldSlideScreen>();

        // Hides the separate text box that mobile platforms show above the keyboard.
        inputField.shouldHideMobileInput = true;
    }
	
	// Update is called once per frame
	void Update () {

        if (inputField.isFocused) {
            if (!slideScreen.InputFieldActive)
            {
                slideScreen.hasUpdated = !slideScreen.hasUpdated;
            }
            slideScreen.InputFieldActive = true;
        } else {
            if (!slideScreen.InputFieldActive)
            {
                slideScreen.hasUpdated = !slideScreen.hasUpdated;
            }

            slideScreen.InputFieldActive = false;
        }
	}
}
