/*
 * Keeps a single Game object alive across scene loads; any later copy destroys itself in Awake.
 */
using UnityEngine;

public class Game : MonoBehaviour {
    private static Game instance;

    private void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);
    }
}
