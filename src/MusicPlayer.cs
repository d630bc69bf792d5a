/*
 * Keeps one music player across scene loads: the first instance marks itself DontDestroyOnLoad and
 * becomes the static singleton, and later ones destroy themselves. Every operation acts on the
 * singleton's AudioSource, even when called on another instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private static MusicPlayer musicPlayer;

    private void Awake()
    {
        if (musicPlayer == null)
        {
            DontDestroyOnLoad(this);
			musicPlayer = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ChangeMusic(AudioClip newClip)
    {
        // The same clip keeps playing without restarting.
        if (musicPlayer.GetComponent<AudioSource>().clip != newClip)
        {
            musicPlayer.GetComponent<AudioSource>().clip = newClip;
            musicPlayer.GetComponent<AudioSource>().Play();

            StartCoroutine(FadeInMusic(2));
        }
    }

    public void MuteMusic()
    {
        musicPlayer.GetComponent<AudioSource>().Stop();
        musicPlayer.GetComponent<AudioSource>().clip = null;
    }

    public IEnumerator FadeOutMusic(float fadeOutTime)
    {
        AudioSource audioSource = musicPlayer.GetComponent<AudioSource>();
        float tempAudioMaxVolume = audioSource.volume;

        while (!Mathf.Approximately(audioSource.volume, 0))
        {
            // Each frame removes a share of the starting volume plus 0.0025; AudioSource clamps
            // volume at 0, which ends the loop.
            audioSource.volume -= (tempAudioMaxVolume / fadeOutTime) * Time.deltaTime + .0025f;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(fadeOutTime);

        // Volume stays at 0 afterwards while the clip is stopped and cleared.
        MuteMusic();
    }

    public IEnumerator FadeInMusic(float fadeInTime)
    {
        AudioSource audioSource = musicPlayer.GetComponent<AudioSource>();

        while (!Mathf.Approximately(audioSource.volume, 1))
        {
            // Starts from the current volume, so after a fade-out it rises from 0.
            audioSource.volume += (1 / fadeInTime) * Time.deltaTime + .0025f;

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(fadeInTime);
    }
}
