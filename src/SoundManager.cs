/*
 * Keeps one persistent audio player that plays effect clips by id, directly or picked at random,
 * and toggles music and effects. The first instance becomes the shared instance and later ones
 * destroy their own object; effects play only while the sound flag is on, while music state is
 * read from the music source itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    [SerializeField] private List<Sound> sounds;
    public AudioSource efxSource;
    public AudioSource musicSource;

    //Keep track of whether music and sound are enabled at start:
    private bool sound;
    private bool music;

    public enum SoundIds
    {
        FLIP_CARD,
        RETURN_CARD
    }

    [System.Serializable]
    private class Sound
    {
        public SoundIds id;
        public AudioClip sound;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        sound = true;
        music = true;
    }

    public void PlaySingle(AudioClip clip)
    {
        if (sound)
        {
            efxSource.clip = clip;
            efxSource.Play();
        }
    }

    public void PlaySound(SoundIds id)
    {
        // Takes the first entry whose id matches, so each id passed in needs an entry in the
        // serialized list, since Find yields null when none does.
        Sound destination =
            sounds.Find(item =>
            {
                if (item.id == id) return true;
                else return false;
            });
        PlaySingle(destination.sound);
    }

    //Toggle Music and Sounds
    public void toggleMusic()
    {
        if (musicSource.isPlaying)
        {
            musicSource.Stop();
        }
        else
        {
            musicSource.Play();
        }

    }

    public void toggleSound()
    {
        sound = !sound;
   
    }


    public bool isMusicEnabled()
    {
        return musicSource.isPlaying;
    }

    public bool isSoundEnabled()
    {
        return sound;
    }

    //RandomizeSfx chooses randomly between various audio clips and plays it.
    //This is to alleviate the repetitiveness of the sounds.
    public void RandomizeSfx(params AudioClip[] clips)
    {
        if (sound)
        {
            // Random.Range with int bounds excludes the maximum, so with three clips the index is
            // 0, 1 or 2.
            int randomIndex = Random.Range(0, clips.Length);
            efxSource.clip = clips[randomIndex];
            efxSource.Play();
        }
}
}
