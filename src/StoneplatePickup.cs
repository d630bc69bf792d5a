/*
 * A plate that spawns its pickup at the player the first time its text closes. It records this in
 * GameSaver so the pickup is not spawned again after the scene reloads.
 */
using UnityEngine;
using BloodmoonSamurai;

public class StoneplatePickup : Stoneplate {

    [Tooltip("The pickup that will be spawned in the player.")]
    public GameObject pickup;

    private bool used = false;

    /// <summary>
    /// The key depends only on the scene, so every StoneplatePickup in one scene shares one saved
    /// flag.
    /// </summary>
    string baseKey = "StoneplatePickup";

    private void Start() {
        // Loaded in Start, after Room's Awake has set the scene name that the key uses.
        ApplyStats();
    }

    protected override void CloseText(bool p_SwitchInteractInvitation = true) {
        base.CloseText(p_SwitchInteractInvitation);
        if (!used) {
            used = true;
            SaveStats();
            Instantiate(pickup, FindObjectOfType<Player>().transform.position, Quaternion.identity);
        }
    }

    string GetObjectKey() {
        return Room.CreateKey(baseKey);
    }

    void SaveStats() {
        GameSaver.saveData[GetObjectKey()] = used.ToString();
    }

    void ApplyStats() {
        if (GameSaver.saveData.ContainsKey(GetObjectKey())) {
             used = System.Convert.ToBoolean(GameSaver.saveData[GetObjectKey()]);
        }
    }

}
