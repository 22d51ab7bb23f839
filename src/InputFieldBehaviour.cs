/*
 * On pointer release, opens the default touch-screen keyboard with empty text, then invokes the
 * PointerUp event set up on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputFieldBehaviour : MonoBehaviour, IPointerUpHandler
{
    public UnityEngine.Events.UnityEvent PointerUp;

    // Use this for initialization
    void Start ()
    {
		
	}

    public void OnPointerUp(PointerEventData eventdata)
    {
        TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false, false, "");
        PointerUp.Invoke();
    }
}
