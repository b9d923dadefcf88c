using UnityEngine;

/// <summary>
/// Plays the background music by name; silent while the sound setting is off.
/// </summary>
public class BgmManager : SingletonMonoBehaviour<BgmManager>
{
    private AudioSource bgmSource;

    void Awake()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
    }

    public void Play(string name)
    {
        if (!SoundControl.Instance.isSoundEnabled())
        {
            return;
        }
        // The music already playing goes on rather than starting again.
        if (bgmSource.isPlaying && bgmSource.clip.name == name)
        {
            return;
        }
        bgmSource.Stop();
        bgmSource.clip = Resources.Load<AudioClip>(name);
        bgmSource.Play();
    }

    public void StopImmediately()
    {
        bgmSource.Stop();
    }
}
