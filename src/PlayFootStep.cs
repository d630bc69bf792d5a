/*
 * Plays the assigned footstep clip once, overlapping any sound already playing on the source.
 */
using UnityEngine;

public class PlayFootStep : MonoBehaviour
{
    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioClip footStep;

    public void PlayFootStepSound()
    {
        audioSource.PlayOneShot(footStep);
    }

}
