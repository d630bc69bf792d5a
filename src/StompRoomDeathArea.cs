/*
 * A death area whose normal behaviour can be switched on and saved in GameSaver. While that
 * behaviour is off, a player who enters is healed by 1, damaged by 1 and then respawned.
 * SetDeathAreaBehaviour stores the choice right away, and Start restores it.
 */
using UnityEngine;
using BloodmoonSamurai;

public class StompRoomDeathArea : DeathArea {

    bool useDeathAreaBehaviour = false;

    string baseKey = "DeathArea_";

    private void Start() {
        // Start runs after every Awake in the scene, so Room has already set the scene name that
        // the key uses.
        ApplyData();
    }

    public override void PlayerEntered(Collider2D p_Collider) {
        if (useDeathAreaBehaviour) {
            base.PlayerEntered(p_Collider);
        } else {
            p_Collider.GetComponent<CharacterHealth>().Heal(1);
            p_Collider.GetComponent<CharacterHealth>().DoDamage(1);
            p_Collider.GetComponent<PlayerSpawner>().Respawn();
        }
    }

    public void SetDeathAreaBehaviour(bool p_UseDeathAreaBehaviour) {
        useDeathAreaBehaviour = p_UseDeathAreaBehaviour;
        SaveData();
    }

    string GetObjectKey() {
        // The key is the scene name plus the object name, so areas in one scene need distinct
        // names to keep separate flags.
        return Room.CreateKey(baseKey + name);
    }

    void SaveData() {
        GameSaver.saveData[GetObjectKey()] = useDeathAreaBehaviour.ToString();
    }

    void ApplyData() {
        if (GameSaver.saveData.ContainsKey(GetObjectKey())) {
            useDeathAreaBehaviour = System.Convert.ToBoolean(GameSaver.saveData[GetObjectKey()]);
        }
    }

}
