using UnityEngine;

/// <summary>
/// Plays the game's clips through one AudioSource. PlayerPrefs "Music" 0 means sound on; it and
/// "EFFECT_ISOPEN" (1 on) are only written here, together.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] touch; // one per hop by rings left; 11 is the gift's (UIGift)
    public AudioClip fail;
    public AudioClip success;
    public AudioClip collect;

    public void testSound()
    {
        audioSource.mute = PlayerPrefs.GetInt("Music", 0) != 0;
    }

    public void SwitchSound()
    {
        bool turnOn = PlayerPrefs.GetInt("Music", 0) != 0;
        PlayerPrefs.SetInt("Music", turnOn ? 0 : 1);
        PlayerPrefs.SetInt("EFFECT_ISOPEN", turnOn ? 1 : 0);
        testSound();
    }

    public void PlayTouch(int n)
    {
        audioSource.PlayOneShot(touch[n]);
    }

    public void PlayFail()
    {
        audioSource.PlayOneShot(fail);
    }

    public void PlaySuccess()
    {
        audioSource.PlayOneShot(success);
    }

    public void PlayCollect()
    {
        audioSource.PlayOneShot(collect);
    }
}
