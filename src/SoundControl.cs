/*
 * Plays sound effects through two AudioSources made in Awake, one for one-shot effects and one
 * that loops. Every play checks the sound setting, which is read from PlayerPrefs on each call and
 * defaults to on. Turning the setting off stops both sources and the music.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sound effects by name; silent while the sound setting (kept in PlayerPrefs) is off.
/// </summary>
public class SoundControl : SingletonMonoBehaviour<SoundControl>
{
    private AudioSource seSource;
    private AudioSource loopSource;

    void Awake()
    {
        seSource = gameObject.AddComponent<AudioSource>();
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.loop = true;
    }

    public void playSE(string name, bool loop = false)
    {
        if (!isSoundEnabled())
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(name);
        if (loop)
        {
            loopSource.clip = clip;
            loopSource.Play();
        }
        else
        {
            // PlayOneShot lets effects overlap, while a new looped clip replaces the one before
            // it.
            seSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// This only works when started as a coroutine, and the setting is checked when the delay ends.
    /// </summary>
    public IEnumerator playDelayedSE(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        playSE(name);
    }

    public void StopSE()
    {
        seSource.Stop();
        loopSource.Stop();
    }

    public bool isSoundEnabled()
    {
        return PlayerPrefs.GetInt(Const.SOUND_CONFIG, 1) == 1;
    }

    public void enableSoundConfig()
    {
        PlayerPrefs.SetInt(Const.SOUND_CONFIG, 1);
    }

    public void disableSoundConfig()
    {
        PlayerPrefs.SetInt(Const.SOUND_CONFIG, 0);
        StopSE();
        BgmManager.Instance.StopImmediately();
    }
}
