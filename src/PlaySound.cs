/*
 * Plays the configured clip once on the given AudioSource when PlayAudio is called.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip audioClip;

    public void PlayAudio()
    {
        audioSource.PlayOneShot(audioClip);
    }
}
