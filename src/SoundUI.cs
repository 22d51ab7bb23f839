/*
 * Wires the music and sound buttons to SoundManager's toggles and keeps an enabled and a disabled
 * icon for each in step with them.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundUI : MonoBehaviour{
   public Button musicIcon;
   public Button soundIcon;
   public GameObject enabledMusicIcon;
   public GameObject disabledMusicIcon;
   public GameObject enabledSoundIcon;
   public GameObject disabledSoundIcon;

	// Use this for initialization
	void Start () {
        musicIcon.onClick.AddListener(toggleMusic);
        soundIcon.onClick.AddListener(toggleSound);
        // Start only switches icons to the disabled state; the enabled icons are whatever the
        // scene already has active.
        if (!SoundManager.instance.isSoundEnabled()){
            disabledSoundIcon.SetActive(true);
            enabledSoundIcon.SetActive(false);
        }
        if (!SoundManager.instance.isMusicEnabled()) {
            disabledMusicIcon.SetActive(true);
            enabledMusicIcon.SetActive(false);
        }
        Debug.Log("Is the Music playing? " + SoundManager.instance.GetComponent<AudioSource>().isPlaying);

        Debug.Log("Sound Manager Started");
    }
	
    // The call method for what will happen when you click the music icon
    public void toggleMusic(){
        Debug.Log("Toggled Music");
        SoundManager.instance.toggleMusic();
        // The icon pair is flipped from its own current state rather than read back from
        // SoundManager, so it matches the setting only while Start left the two in agreement.
        if (enabledMusicIcon.activeSelf){
            disabledMusicIcon.SetActive(true);
            enabledMusicIcon.SetActive(false);
        }else{
            enabledMusicIcon.SetActive(true);
            disabledMusicIcon.SetActive(false);
        }
    }

    // The call method for what will happen when you click the sound icon
    public void toggleSound(){
        SoundManager.instance.toggleSound();
        // Same flip as for music: exactly one icon of the pair is left active.
        if (enabledSoundIcon.activeSelf){
            disabledSoundIcon.SetActive(true);
            enabledSoundIcon.SetActive(false);
        }else {
            enabledSoundIcon.SetActive(true);
            disabledSoundIcon.SetActive(false);
        }
    }

}
