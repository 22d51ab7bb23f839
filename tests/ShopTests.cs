/*
 * Exercises the shop screen through taps and reads back its text, log output and saved
 * preferences. An int of 1 marks an owned item, and a string per category (cardback, decktype,
 * setup) records the item in use. Free items become owned on Buy. Paid items go through the
 * purchasing layer, whose static answerPaid flag decides between the declined and paid log lines.
 * Tabs switch which category's items are listed.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void AFreeItemIsOwnedAtOnceAndUsingItStopsThePreviousOne()
    {
        Start();
        Run("tap Shop", "tap cardback_giraffe Buy");
        string screen = Screen();
        // An owned item shows a Use button instead of Buy and drops its price line.
        Assert.Contains("cardback_giraffe Use: button", screen);
        Assert.DoesNotContain("cardback_giraffe Price", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("cardback_giraffe"));

        Run("tap cardback_giraffe Use");
        screen = Screen();
        // Using an item stores its id under the category key, and the item previously in use, here
        // the default back, returns to a Use button.
        Assert.Contains("cardback_giraffe Using", screen);
        Assert.Contains("cardback_default Use: button", screen);
        Assert.Equal("cardback_giraffe", PlayerPrefs.GetString("cardback"));

        Run("tap DecksTab");
        screen = Screen();
        // The selected tab's button is tinted grey while the others show a plain button line, and
        // only deck items are listed.
        Assert.Contains("DecksTab: button image RGBA(0.700, 0.700, 0.700, 1.000)", screen);
        Assert.Contains("BacksTab: button at", screen);
        Assert.Contains("decktype_standard Using", screen);
        Assert.DoesNotContain("cardback_", screen);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ItemsShowBuyUseOrUsingFromTheSavedState()
    {
        // Seeded state: VIP back and euchre deck owned, euchre in use, King's Cup setup owned; an
        // unowned paid item still shows Buy and its price.
        Start("cardback_vip\tint\t1", "decktype_euchre\tint\t1", "decktype\tstring\tdecktype_euchre", "setup_kingscup\tint\t1");
        Run("tap Shop");
        string screen = Screen();
        Assert.Contains("cardback_vip Use: button", screen);
        Assert.DoesNotContain("cardback_vip Price", screen);
        Assert.Contains("cardback_rainbow Buy: button", screen);
        Assert.Contains("cardback_rainbow Price: text \"0.99\"", screen);

        Run("tap DecksTab");
        screen = Screen();
        Assert.Contains("decktype_euchre Using", screen);
        Assert.Contains("decktype_standard Use: button", screen);
        // Switching the deck in use saves standard, and euchre shows a Use button when the tab is
        // reopened.
        Run("tap decktype_standard Use", "tap SetupsTab", "tap setup_kingscup Use");
        screen = Screen();
        Assert.Contains("setup_kingscup Using", screen);
        Assert.Contains("setup_default Use: button", screen);
        Assert.Equal("decktype_standard", PlayerPrefs.GetString("decktype"));
        Assert.Equal("setup_kingscup", PlayerPrefs.GetString("setup"));
        Run("tap DecksTab");
        Assert.Contains("decktype_euchre Use: button", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void APaidItemGoesToTheStoreAndStaysUnboughtWhenDeclined()
    {
        Start();
        // Every paid item, remove ads included, is bought with the default answer, and restore is
        // tapped too; each must log a decline and stay at 0.
        Run("tap Shop", "tap cardback_vip Buy", "tap DecksTab", "tap decktype_jokers Buy", "tap SetupsTab", "tap setup_ridethebus Buy",
            "tap AdsTab", "tap remove_ads Buy", "tap RestorePurchases");
        string text = output.ToString();
        foreach (string id in new[] { "cardback_vip", "decktype_jokers", "setup_ridethebus", "remove_ads" })
        {
            Assert.Contains("purchase " + id + " declined", text);
            Assert.Equal(0, PlayerPrefs.GetInt(id));
        }
        Assert.Contains("remove_ads Buy: button", Screen());
        Assert.False(AdManager.singleton.removeAds);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void APaidPurchaseMarksTheItemBoughtAndRemoveAdsRemovesAds()
    {
        // Set before Start so that purchases in this test answer paid.
        UnityEngine.Purchasing.UnityPurchasing.answerPaid = true;
        Start();
        Run("tap Shop", "tap cardback_vip Buy", "tap AdsTab", "tap remove_ads Buy");
        Assert.Contains("purchase cardback_vip paid", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("cardback_vip"));
        Assert.Contains("remove_ads Using", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        // Buying remove_ads sets the AdManager flag as well as the saved int.
        Assert.True(AdManager.singleton.removeAds);
        Run("tap BacksTab");
        Assert.Contains("cardback_vip Use: button", Screen());
        Assert.Empty(exceptions);
    }
}
