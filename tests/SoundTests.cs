/*
 * Checks music and effects: the saved music toggle and track, the switch to menu music while
 * paused, which source plays each effect, the looping constant-fire sound with its fades, and that
 * the fire collision forwarder passes collisions on. The class implements ICollisionHandler, so
 * HandleCollision stores the object and collision it receives for the last test to compare.
 */
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : ICollisionHandler
{
    GameObject hitObject;
    Collision hit;

    static float MusicVolume
    {
        get { float v; AudioManager.inst.musicMixer.GetFloat("Volume", out v); return v; }
    }

    void ICollisionHandler.HandleCollision(GameObject obj, Collision c)
    {
        hitObject = obj;
        hit = c;
    }

    [Fact]
    public void MusicToggleIsSavedForTheNextLaunch()
    {
        Play.Launch(2);
        Play.Do("wait 0.1");
        // -8 on the Volume parameter is music on and -80 is off. The relaunch keeps prefs, so the
        // toggle must come back off.
        Assert.Equal(-8f, MusicVolume);
        Play.Do("click Menu", "click Music");
        Assert.Equal(-80f, MusicVolume);

        Play.Launch(2, false);
        Play.Do("wait 0.1");
        Assert.False(AudioManager.inst.musicBtn.isOn);
        Assert.Equal(-80f, MusicVolume);
        Play.Do("click Menu", "click Music");
        Assert.Equal(-8f, MusicVolume);
        Assert.Equal(0, PlayerPrefs.GetInt("MusOn"));
    }

    [Fact]
    public void PlaylistWrapsAndGoesOnFromTheSavedTrack()
    {
        PlayerPrefs.DeleteAll();
        // With Mus saved as 2, the launch is expected to play Track1. After 180 s it moves to
        // Track2, and the next launch goes on with Track3.
        PlayerPrefs.SetInt("Mus", 2);
        Play.Launch(2, false);
        Play.Do("wait 0.1");
        Assert.Equal("Track1", AudioManager.inst.music.clip.name);
        Play.Do("wait 180");
        Assert.Equal("Track2", AudioManager.inst.music.clip.name);

        Play.Launch(2, false);
        Play.Do("wait 0.1");
        Assert.Equal("Track3", AudioManager.inst.music.clip.name);
    }

    [Fact]
    public void PauseMenuSwapsToTheMenuMusicAndBack()
    {
        Play.Launch(2);
        // After 5 s of play the menu pauses the music and starts the menu music fading in from
        // near 0. Closing it 2 s later stops the menu music at volume 1 and resumes the music from
        // about 5 s. Reopening resumes the menu music at about 2 s.
        Play.Do("wait 5", "click Menu");
        AudioSource music = AudioManager.inst.music, menu = AudioManager.inst.menuMus;
        Assert.False(music.isPlaying);
        Assert.InRange(menu.volume, 0f, 0.05f);
        Assert.True(menu.isPlaying);
        Play.Do("wait 2", "click Menu");
        Assert.Equal(1f, menu.volume);
        Assert.False(menu.isPlaying);
        Assert.InRange(music.time, 4.9f, 5.1f);
        Play.Do("wait 2");
        Assert.Equal(1f, music.volume);
        Play.Do("click Menu");
        Assert.InRange(menu.time, 1.9f, 2.1f);
    }

    [Fact]
    public void SoundsPlayOnTheirSourcesAndStop()
    {
        Play.Launch(2);
        Play.Do("wait 0.1");
        // Said captures console output, so these checks depend on each effect printing its source
        // and clip.
        Assert.Contains("ActionSound plays Click", Play.Said("click Menu", "click Menu"));
        Assert.Contains("ActionSound plays Coins", Play.Said("enter Chest"));
        Assert.Contains("EffectSound plays Win", Play.Said("enter Sector1", "wait 2"));
        Assert.Contains("EffectSound plays Lose", Play.Said("click NextSector", "damage 1", "wait 2.1"));
        Assert.True(AudioManager.inst.anotherMus.isPlaying);
        AudioManager.inst.StopSound();
        Assert.False(AudioManager.inst.action.isPlaying);
        Assert.False(AudioManager.inst.anotherMus.isPlaying);
    }

    [Fact]
    public void ConstantFireLoopsItsSoundUntilStopped()
    {
        Play.Launch(2);
        Play.Do("wait 0.5");
        FireConstantBaseScript fire = Play.Find<FireConstantBaseScript>("Fire");
        Assert.True(fire.AudioSource.loop);
        // A volume of 0.3 to 0.6 after 0.5 s means mid fade-in, and it reaches 1 by 100 s. Stop
        // fades it out and it must be silent within 1.1 s.
        Assert.InRange(fire.AudioSource.volume, 0.3f, 0.6f);
        Play.Do("wait 100");
        Assert.True(fire.AudioSource.isPlaying);
        Assert.Equal(1f, fire.AudioSource.volume);
        fire.Stop();
        Play.Do("wait 0.5");
        Assert.InRange(fire.AudioSource.volume, 0.3f, 0.6f);
        Play.Do("wait 0.6");
        Assert.False(fire.AudioSource.isPlaying);
    }

    [Fact]
    public void FireCollisionReachesItsHandler()
    {
        Play.Launch(2);
        GameObject fireball = new GameObject("Fireball");
        fireball.AddComponent<FireCollisionForwardScript>().CollisionHandler = this;
        Collision c = new Collision();
        // The forwarder's OnCollisionEnter must pass on the same fireball and the very same
        // Collision instance.
        fireball.SendMessage("OnCollisionEnter", c);
        Assert.Same(fireball, hitObject);
        Assert.Same(c, hit);
    }
}
