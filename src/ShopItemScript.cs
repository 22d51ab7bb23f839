using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per shop entry. The GameObject name is the product ID, the PlayerPrefs purchase key and the
/// saved preference value.
/// </summary>
public class ShopItemScript : MonoBehaviour
{
    public GameObject purchaser;

    public GameObject buy;

    public GameObject use;

    public GameObject currentlyUsing;

    public GameObject price;
    private float purchPrice;
    private bool devShop;

    //Using this will let the item bypass the IAP processing function.
    #region Usable Item Stuff

    void Start()
    {
        devShop = false;
        // The price text must parse as a float in the current culture, or Start throws.
        purchPrice = float.Parse(price.GetComponent<Text>().text);
        Debug.Log("purchPrice for " + gameObject.name + " is " + purchPrice);
        //check to see if this item has been purchased on this device.
        if (PlayerPrefs.GetInt(this.gameObject.name) == 0)
        {
            //setting all on/off toggles of these UI elements
            setAllInactive();
            //Then show the button for buying.
            buy.SetActive(true);
        }
        else
        {
            // A missing purchase key reads as 0, so any nonzero value under the item's name counts
            // as bought.
            price.SetActive(false);
            //Otherwise, show the user that they have purchased this, and then evaluate (based on the name) what to do with this piece of data.

            //setting all on/off toggles of these UI elements
            setAllInactive();
            //Then show the button for using.
            use.SetActive(true);
            //Then check if this item is currently in use based on playerprefs
            if (PlayerPrefs.GetString("cardback") == this.gameObject.name)
            {
                //setting all on/off toggles of these UI elements
                setAllInactive();
                // The three preference checks are independent. Any match replaces "use" with
                // "currently using".
                currentlyUsing.SetActive(true);
            }

            if (PlayerPrefs.GetString("decktype") == this.gameObject.name)
            {
                //setting all on/off toggles of these UI elements
                setAllInactive();
                currentlyUsing.SetActive(true);
            }

            if (PlayerPrefs.GetString("setup") == this.gameObject.name)
            {
                //setting all on/off toggles of these UI elements
                setAllInactive();
                currentlyUsing.SetActive(true);
            }
        }
    }

    private void setAllInactive()
    {
        buy.SetActive(false);
        use.SetActive(false);
        currentlyUsing.SetActive(false);
    }

    //Should be called from UI - Buy button
    public void BuyItem()
    { //product is always gameObject.name
        // A zero price or devShop unlocks the item locally without going through the store.
        // devShop is always false here.
        if (purchPrice == 0 || devShop)
        { //We don't have to wait for the database to process the purchase if it's nothing
            ThisUsableItemPurchased();
        }
        else if (this.gameObject.name.Contains("cardback"))
        {
            // Categories are chosen by substring, card back first, and the first match wins. Only
            // "remove_ads" is an exact match.
            purchaser.GetComponent<Purchaser>().BuyCardBack(this.gameObject.name);
        }
        else if (this.gameObject.name == "remove_ads")
        {
            purchaser.GetComponent<Purchaser>().BuyRemoveAds();
        }
        else if (this.gameObject.name.Contains("decktype"))
        {
            purchaser.GetComponent<Purchaser>().BuyDeckType(this.gameObject.name);
        }
        else if (this.gameObject.name.Contains("setup"))
        {
            purchaser.GetComponent<Purchaser>().BuySetupType(this.gameObject.name);
        }
        else
        {
            Debug.LogWarning("Tried buying an item that is not marked as a purchasable item");
        }
    }

    /// <summary>
    /// Called by Purchaser after a successful store purchase, or directly for free items. The flag
    /// 1 is what Start reads back.
    /// </summary>
    public void ThisUsableItemPurchased()
    {
        //Change the playerprefs to show that this gameObject.name has been purchased.
        PlayerPrefs.SetInt(this.gameObject.name, 1);
        setAllInactive();
        price.SetActive(false);
        use.SetActive(true);
    }

    #region Static Item Stuff

    /*
     The major difference between using this method versus the ThisUsableItemPurchased() is that with this one
     the price, buy, and use buttons all get hidden and is basically just done.
     Be careful writing code on the target machine so that it doesn't have to change during the game.
     An example would be an ad blocker gameobject that would deactivate or toggle off other gameobjects.
     */
    public void ThisStaticUsedItemPurchased()
    {
        //Change the playerprefs to show that this gameObject.name has been purchased.
        PlayerPrefs.SetInt(this.gameObject.name, 1);
        // Unlike usable items, this goes straight to "currently using" with no "use" button.
        setAllInactive();
        price.SetActive(false);
        currentlyUsing.SetActive(true);
    }

    #endregion

    #endregion

    #region DeckType (use)

    public void UseDeckType()
    {
        // Find sees only active objects, so an entry under a hidden tab is not switched back to
        // "use" here.
        GameObject previousDeckType = GameObject.Find(PlayerPrefs.GetString("decktype"));
        if (previousDeckType != null)
        {
            previousDeckType.GetComponent<ShopItemScript>().StopUsing();
        }

        Debug.Log("Setting preference for <cdecktype> to " + this.gameObject.name);
        PlayerPrefs.SetString("decktype", this.gameObject.name);
        setAllInactive();
        currentlyUsing.SetActive(true);
    }

    #endregion

    public void StopUsing()
    {
        setAllInactive();
        use.SetActive(true);
    }

    #region CardBack (use)

    public void UseCardBack()
    {
        GameObject previousBack = GameObject.Find(PlayerPrefs.GetString("cardback"));
        if (previousBack != null)
        {
            previousBack.GetComponent<ShopItemScript>().StopUsing();
        }

        Debug.Log("Setting preference for <cardback> to " + this.gameObject.name);
        PlayerPrefs.SetString("cardback", this.gameObject.name);
        setAllInactive();
        currentlyUsing.SetActive(true);
    }

    #endregion

    #region SetupType (use)

    public void UseSetupType()
    {
        GameObject previousSetupType = GameObject.Find(PlayerPrefs.GetString("setup"));
        if (previousSetupType != null)
        {
            previousSetupType.GetComponent<ShopItemScript>().StopUsing();
        }

        Debug.Log("Setting preference for <setupType> to " + this.gameObject.name);
        PlayerPrefs.SetString("setup", this.gameObject.name);
        setAllInactive();
        currentlyUsing.SetActive(true);
    }

    #endregion
}
