/*
 * Checks launch behaviour: with no saved preferences the defaults are owned and chosen and the
 * home scene opens. Saved choices are kept, and a saved remove_ads turns ads off, so no banner is
 * logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchOwnsAndChoosesTheDefaultsAndGoesHome()
    {
        Start();
        Assert.Equal("Home_UI", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("cardback_default"));
        Assert.Equal("cardback_default", PlayerPrefs.GetString("cardback"));
        Assert.Equal("decktype_standard", PlayerPrefs.GetString("decktype"));
        Assert.Equal("setup_default", PlayerPrefs.GetString("setup"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SavedChoicesStayAndRemoveAdsIsApplied()
    {
        Start("cardback\tstring\tcardback_vip", "remove_ads\tint\t1");
        Assert.Equal("cardback_vip", PlayerPrefs.GetString("cardback"));
        Assert.True(AdManager.singleton.removeAds);
        Assert.DoesNotContain("ad banner shown", output.ToString());
    }
}
