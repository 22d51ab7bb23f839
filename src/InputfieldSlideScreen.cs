/*
 * Moves a canvas above the on-screen keyboard while an input field is active and the keyboard is
 * visible; otherwise it puts the canvas back at its starting height. The move runs once each time
 * another component clears hasUpdated, and Update then sets the flag again.
 */
using UnityEngine;

public class InputfieldSlideScreen : MonoBehaviour {

    public GameObject canvas;
    public bool InputFieldActive;
    public RectTransform childRectTransform;
    float oldCanvasY;
    public bool hasUpdated;
    

	// Use this for initialization
	void Start () {
        // Saves the starting height so returnCanvasPos can restore it.
        oldCanvasY = canvas.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        if (!hasUpdated)
        {
            if (InputFieldActive && TouchScreenKeyboard.visible)
            {
                moveCanvasUp();
            }
            else
            {
                returnCanvasPos();
            }
            hasUpdated = true;
        }
    }

    void moveCanvasUp()
    {
        // Puts the canvas 1.3 units above the top of the keyboard area and keeps x and z.
        canvas.transform.position = new Vector3(canvas.transform.position.x, TouchScreenKeyboard.area.yMax + 1.3f, canvas.transform.position.z);
        Debug.Log("Canvas Moving up");
    }

    private void returnCanvasPos()
    {
        canvas.transform.position = new Vector3(canvas.transform.position.x, oldCanvasY, canvas.transform.position.z);
        Debug.Log("Returning Canvas to og");
    }
}
