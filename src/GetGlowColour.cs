/*
 * Lets the player pick a glow colour from buttons. A click moves a glow object onto that button
 * and records the button's colour in selectedColour. A colour saved in preferences is restored by
 * matching colour strings, once that button has risen above a fixed height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetGlowColour : MonoBehaviour
{
    public List<Button> colourList;
    public GameObject glow;
    public Canvas canvasObject;
    public Color selectedColour;
    private bool clicked = false;

    void Start()
    {
        colourList.ForEach((Button tempButton) =>
        {
            tempButton.onClick.AddListener(() => { TaskOnClick(tempButton); });
        });

        if(PlayerPrefs.GetString("playerColor") == string.Empty)
        {
            clicked = false;
        }
        else{
            string tempString = PlayerPrefs.GetString("playerColor");
            Color tempColour = ColorStringConverter.StringToColor(tempString);

            colourList.ForEach((Button tempButton) =>
            {
                // Colours are compared by their string forms.
                if (tempButton.GetComponent<Image>().color.ToString() == tempColour.ToString())
                {
                    StartCoroutine("WaitForButtonSpawn", tempButton);
                    
                }
            });
        }
    }

    private IEnumerator WaitForButtonSpawn(Button btn)
    {
        // The restored selection waits until the button's world y exceeds -1.5, and the glow
        // copies the position the button has at that moment.
        yield return new WaitUntil(() => {return btn.transform.position.y > -1.5;});
        TaskOnClick(btn);
    }

    private void TaskOnClick(Button btn)
    {
        glow.transform.position = btn.transform.position;
        Debug.Log(btn.transform.position);
        // Only the first selection reparents the glow under the canvas, places it first among
        // siblings so it draws behind the buttons, and activates it; later ones just move it.
        if (!clicked)
        {
            clicked = true;
            glow.transform.SetParent(canvasObject.transform);
            glow.transform.SetAsFirstSibling();
            glow.SetActive(true);
        }
        selectedColour = btn.GetComponent<Image>().color;
    }
}
