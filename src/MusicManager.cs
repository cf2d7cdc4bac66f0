using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on "Musicmanager" beside the AudioSource that plays the music. The pause menu lowers and
/// restores its volume; leaving for the main menu fades it out.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public float pausedVolume = 0.3f;
    public float fadeoutTime = 0.5f;

    private AudioSource music;
    private float volume;

    void Awake()
    {
        music = GetComponent<AudioSource>();
        volume = music.volume;
    }

    public void lowerVolume()
    {
        volume = music.volume;
        music.volume = volume * pausedVolume;
    }

    public void increaseVolume()
    {
        music.volume = volume;
    }

    public void FadeoutMusic()
    {
        StartCoroutine(Fadeout());
    }

    // Real time, so the fade also runs while the game is paused.
    IEnumerator Fadeout()
    {
        float start = music.volume;
        for (float t = 0; t < fadeoutTime; t += Time.unscaledDeltaTime)
        {
            music.volume = start * (1 - t / fadeoutTime);
            yield return null;
        }
        music.volume = 0;
        music.Stop();
    }

    public void StopMusic()
    {
        music.Stop();
    }
}
