using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

// The execute-in-editor attribute tells the software that this class
// is always running -- even when the game isn't making use of it. This
// ensures that the class works properly.
[ExecuteInEditMode]
public class HomeController : MonoBehaviour {

    // Contains a reference to the banner ad for the scene.
    private static BannerView banner = null;

    // Contains a reference to the version text in the scene.
    public Text versionField;

    // Contains the interstitial ad, if loaded and ready.
    private InterstitialAd interstitial;

    // Holds if the player has been in a game in this same instance. This
    // way, we can check and see if the player has played before returning
    // to the home screen.
    public static bool wasInGame = false;

    // The start method.
    public void Start() {
        // Gets and sets the version text in the lower-right corner.
        versionField.text = Application.version;

        // Queues an interstitial to be loaded in the background.
        AdManager.singleton.QueueInterstitial();

        // Instantiates the banner ad. This banner is persistent across multiple
        // scenes.

        if (banner == null) {
            // The banner is static and kept across scenes, so it is fetched only once.
            banner = AdManager.singleton.GetBanner();
        }
        
        // GetBanner may give null, for example when no ad is available, so showing it is guarded.
        if (banner != null) {
            banner.Show();
        }

        // Resets the screenlock to enable the device to turn off during
        // inatcion. Makes sense being on the Home_UI class, you want the
        // device screen turning off now.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Stop the app from running while it is in the background
        Application.runInBackground = false;

        // An interstitial is shown only on the first return to the home screen after a game; the
        // flag is then cleared.
        if (wasInGame) {
            interstitial = AdManager.singleton.GetInterstitial();
            if (interstitial != null) {
                interstitial.Show();
            }
        }

        // Reset the game returned bool.
        wasInGame = false;
    }

    // Called whenever the game objects gets destroyed (i.e. exiting the game).
    private void OnDisable() {
        // Destroy the interstitial ad when disabling the game.
        if (interstitial != null) {
            // The interstitial is destroyed here so it does not outlive the scene.
            interstitial.Destroy();
        }
    }

    // A method that handles scene transitions for use within Unity.
    public void NextScene(string scenePath) {
        // Hides the banner ad.
        if (banner != null) {
            // The banner persists across scenes, so it must be hidden before leaving the home
            // screen.
            banner.Hide();
        }

        // Transitions to the next scene.
        FadeScene.instance.loadScene(scenePath);
    }
}
