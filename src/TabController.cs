/*
 * Switches the shop between four panels, showing the one named by the tab and colouring its tab
 * button as pressed while the previously pressed tab returns to normal. lastTab holds the pressed
 * button across calls and starts at the backs tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabController : MonoBehaviour {
    public GameObject Backs;
    public GameObject Setups;
    public GameObject Decks;
    public GameObject Ads;
    public GameObject BacksTab;
    public GameObject SetupsTab;
    public GameObject DecksTab;
    public GameObject AdsTab;
    public Color pressed;
    public Color normal;
    GameObject lastTab;
    // Use this for initialization
    void Start () {
        lastTab = BacksTab;
        BacksTab.GetComponent<Image>().color = pressed;
    }

    public void changeTab(string tabName)
    {
        if (tabName == "Backs")
        {
            lastTab.GetComponent<Image>().color = normal;
            BacksTab.GetComponent<Image>().color = pressed;
            lastTab = BacksTab;
            setAllInactive();
            Backs.SetActive(true);
        }
        else if (tabName == "Setups")
        {
            lastTab.GetComponent<Image>().color = normal;
            SetupsTab.GetComponent<Image>().color = pressed;
            lastTab = SetupsTab;
            setAllInactive();
            Setups.SetActive(true);
        }
        else if (tabName == "Decks")
        {
            lastTab.GetComponent<Image>().color = normal;
            DecksTab.GetComponent<Image>().color = pressed;
            lastTab = DecksTab;
            setAllInactive();
            Decks.SetActive(true);
        }
        else if (tabName == "Ads")
        {
            lastTab.GetComponent<Image>().color = normal;
            AdsTab.GetComponent<Image>().color = pressed;
            lastTab = AdsTab;
            setAllInactive();
            Ads.SetActive(true);
        }
        else
        {
            // An unrecognised name shows the backs panel but leaves tab colours and lastTab
            // unchanged, so the pressed colour can stay on another tab.
            setAllInactive();
            Backs.SetActive(true);
        }
    }
    /// <summary>
    /// Hiding every panel first leaves only the chosen one visible.
    /// </summary>
    private void setAllInactive()
    {
        Backs.SetActive(false);
        Setups.SetActive(false);
        Decks.SetActive(false);
        Ads.SetActive(false);
    }

}
