using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out and in around scene changes; the alpha of a full-screen image shows the
/// fade. It lives across scenes.
/// </summary>
public class FadeScene : MonoBehaviour, IConnectObserver {
    public static FadeScene instance;
    public Image fadeImage;
    public float fadeTime = 0.3f;
    // True while a fade-out runs.
    public bool fadeOut;

    private Func<GameNetworkManager.States, string> sceneFor;

    void Awake() {
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void loadScene(string path) {
        StartCoroutine(FadeAndLoad(path));
    }

    private IEnumerator FadeAndLoad(string path) {
        yield return FadeOut();
        SceneManager.LoadScene(path);
        yield return FadeIn();
    }

    /// <summary>
    /// Fades out and waits for the network manager's next connection state: sceneFor names the
    /// scene to load for it, or gives an empty name to keep the network manager's own scene.
    /// </summary>
    public void FadeOutNetwork(Func<GameNetworkManager.States, string> sceneFor) {
        this.sceneFor = sceneFor;
        ((GameNetworkManager)NetworkManager.singleton).Register(this);
        StartCoroutine(FadeOut());
    }

    public void OnConnectionStateChange(GameNetworkManager.States state) {
        ((GameNetworkManager)NetworkManager.singleton).Unregister(this);
        string scene = sceneFor(state);
        if (scene != string.Empty) {
            StartCoroutine(LoadAfterNetwork(scene));
        } else {
            StartCoroutine(FadeIn());
        }
    }

    private IEnumerator LoadAfterNetwork(string path) {
        // A failed join loads the offline scene right after this notice, so this load waits a
        // frame to come last.
        yield return null;
        SceneManager.LoadScene(path);
        yield return FadeIn();
    }

    private IEnumerator FadeOut() {
        fadeOut = true;
        yield return Fade(1);
        fadeOut = false;
    }

    public IEnumerator FadeIn() {
        yield return Fade(0);
    }

    private IEnumerator Fade(float alpha) {
        Color color = fadeImage.color;
        while (color.a != alpha) {
            color.a = Mathf.MoveTowards(color.a, alpha, Time.deltaTime / fadeTime);
            fadeImage.color = color;
            yield return null;
        }
    }
}
