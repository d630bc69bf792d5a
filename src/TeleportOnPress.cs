/*
 * In the editor only, moves this object to a fixed position when the chosen key is pressed.
 */
using UnityEngine;

public class TeleportOnPress : MonoBehaviour {

    public KeyCode keyToTeleport;
    public Vector2 teleportToPos;

    private void Update() {
        if (UnityEngine.Application.isEditor && Input.GetKeyDown(keyToTeleport)) {
            // Converting the Vector2 sets Z to 0.
            transform.position = teleportToPos;
        }
    }
}
