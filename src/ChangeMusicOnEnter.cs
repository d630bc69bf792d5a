/*
 * Trigger zone that, when the Player enters, optionally stops the music and then switches the
 * MusicPlayer to newMusic.
 */
using UnityEngine;

public class ChangeMusicOnEnter : MonoBehaviour
{
    [SerializeField] private AudioClip newMusic;
    [SerializeField] private bool muteNextRoom;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Needs an object tagged MusicPlayer; looked up on every entry, even by non-players.
        MusicPlayer musicPlayer = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        // Muting clears the clip, so ChangeMusic then restarts newMusic; with no newMusic the room
        // stays silent.
        if (muteNextRoom && collision.CompareTag("Player"))
        {
            musicPlayer.MuteMusic();
        }

        if (collision.CompareTag("Player"))
        {
            musicPlayer.ChangeMusic(newMusic);
        }
    }
}
