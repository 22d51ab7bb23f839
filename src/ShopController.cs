/*
 * Loads the requested scene through the shared fade transition.
 */
using UnityEngine;

public class ShopController : MonoBehaviour {
    public void NextScene(string scenePath) {
        FadeScene.instance.loadScene(scenePath);
    }
}
