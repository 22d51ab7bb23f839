/*
 * Sets first-run defaults in PlayerPrefs, copies the stored ad-removal flag into AdManager, queues
 * a banner ad, then loads the home scene. Each flag is set to 1 only when it reads 0 (the value
 * for a missing key), and each string is set only when it reads empty, so choices already saved
 * are kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initializer : MonoBehaviour {

	void Start () {
        if (PlayerPrefs.GetInt("cardback_default") == 0)
        {
            PlayerPrefs.SetInt("cardback_default", 1);
        }
        if (PlayerPrefs.GetString("cardback") == string.Empty)
        {
            PlayerPrefs.SetString("cardback", "cardback_default");
        }
        if (PlayerPrefs.GetInt("decktype_standard") == 0)
        {
            PlayerPrefs.SetInt("decktype_standard", 1);
        }
        if (PlayerPrefs.GetString("decktype") == string.Empty)
        {
            PlayerPrefs.SetString("decktype", "decktype_standard");
        }
        if (PlayerPrefs.GetInt("setup_default") == 0)
        {
            PlayerPrefs.SetInt("setup_default", 1);
        }
        if (PlayerPrefs.GetString("setup") == string.Empty)
        {
            PlayerPrefs.SetString("setup", "setup_default");
        }
        if (PlayerPrefs.GetInt("remove_ads") == 1)
        {
            AdManager.singleton.removeAds = true;
        }
        loadAds();

        // Loads last, so every preference write and the ad setup are already done.
        SceneManager.LoadScene("Scenes/Home_UI");
    }

    void loadAds()
    {
        AdManager.singleton.QueueBannerAd();
    }
}
