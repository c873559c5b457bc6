using UnityEngine;

/// <summary>
/// Plays the countdown's clips through this object's AudioSource.
/// </summary>
public class _SoundManager : MonoBehaviour
{
    public static _SoundManager Instance;

    public AudioClip toonToonClip;
    public AudioClip goZooomClip;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // The beep for each number of the countdown.
    public void ToonToon()
    {
        Play(toonToonClip);
    }

    // The start sound when the countdown ends.
    public void GoZooom()
    {
        Play(goZooomClip);
    }

    void Play(AudioClip clip)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = clip;
        source.Play();
    }
}
