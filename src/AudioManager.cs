/*
 * Plays one-shot sound effects, a background playlist and menu music, and switches music on or off
 * through an AudioMixer parameter. Update starts the next playlist clip whenever neither music
 * source is playing, saving its index so the next session goes on from there. The on/off choice is
 * saved in PlayerPrefs and applied to the mixer and the toggle at Start. Switching between menu
 * and game music pauses one source and fades the other in by coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake by every instance, so the most recently awakened one wins.
    /// </summary>
    public static AudioManager inst;

    [Header("Sources")]
    public AudioSource action;
    public AudioSource music;
    public AudioSource anotherMus;
    public AudioSource menuMus;
    [Space(5), Header("Clips")]
    public AudioClip[] musicClips;
    public AudioClip click;
    public AudioClip coins;
    public AudioClip win;
    public AudioClip lose;
    [Space(5)]
    [Header("Sound")]
    public AudioMixer musicMixer;
    public Toggle musicBtn;
    [HideInInspector]
    public bool musicOn;

    int curMusic;

    void Awake()
    {
        inst = this;
        // Index of the last playlist clip played, saved by Update.
        curMusic = PlayerPrefs.GetInt("Mus", 0);
    }

	void Start () {
        // A stored 0 means on, so a missing key (default 0) starts with music on.
        musicOn = PlayerPrefs.GetInt("MusOn", 0) == 0;
        musicBtn.isOn = musicOn;
        if (musicOn)
        {
            // -8 dB is the on level and -80 dB is effectively silent; the mixer must expose a
            // parameter named "Volume".
            musicMixer.SetFloat("Volume", -8);
        }
        else
        {
            musicMixer.SetFloat("Volume", -80);
        }
    }

    public void Click()
    {
        action.PlayOneShot(click);
    }

    public void MusicOnOff(bool value)
    {
        if (value)
        {
            musicMixer.SetFloat("Volume", -8);
            PlayerPrefs.SetInt("MusOn", 0);
            musicOn = true;
        }
        else
        {
            musicMixer.SetFloat("Volume", -80);
            PlayerPrefs.SetInt("MusOn", 1);
            musicOn = false;
        }
    }

    public void PlaySound(int id)
    {
        // 0 plays coins, 1 lose and 2 win; any other id does nothing.
        switch(id)
        {
            case 0:
                action.PlayOneShot(coins);
                break;

            case 1:
                anotherMus.PlayOneShot(lose, 1);
                break;

            case 2:
                anotherMus.PlayOneShot(win, 1);
                break;
        }
    }

    public void StopSound()
    {
        action.Stop();
        anotherMus.Stop();
    }
	
	void Update () {
        if(!menuMus.isPlaying && !music.isPlaying)
        {
            // The index is advanced before playing, so with a saved 0 and three clips the first
            // track played is clip 1, and from clip 2 it wraps to 0.
            curMusic++;
            if(curMusic >= musicClips.Length)
            {
                curMusic = 0;
            }
            music.clip = musicClips[curMusic];
            music.Play();
            PlayerPrefs.SetInt("Mus", curMusic);
        }
	}

    public void PlayMenuMusic()
    {
        // Pausing rather than stopping lets ExitMenu resume the track where it left off.
        music.Pause();
        StartCoroutine(SmoothVolumeStart(menuMus));
    }

    public void ExitMenu()
    {
        menuMus.Pause();
        StartCoroutine(SmoothVolumeStart(music));
    }

    IEnumerator SmoothVolumeStart(AudioSource source, AudioClip clip = null)
    {
        if (clip != null)
            source.clip = clip;

        source.volume = 0;

        // A paused source does not count as playing, so it is resumed first and only started
        // when it did not resume.
        source.UnPause();
        if (!source.isPlaying)
            source.Play();

        // Rises 0.02 per frame until above 0.9 (about 46 frames), then snaps to full volume.
        while (source.volume <= 0.9f)
        {
            source.volume += 0.02f;
            yield return null;
        }

        source.volume = 1;
    }
}
