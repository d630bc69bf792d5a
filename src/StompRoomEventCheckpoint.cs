/*
 * Runs a one-time room event the first time the player enters the trigger. It stores the triggered
 * flag, stops the listed air patrollers from respawning, and switches the listed death areas to
 * their alternate behaviour. Start restores the flag from save data, so an event already saved
 * never fires again. Restoring the flag only blocks the trigger; it does not re-invoke the
 * patrollers or death areas on load.
 */
using BloodmoonSamurai;
using System;
using UnityEngine;

public class StompRoomEventCheckpoint : MonoBehaviour
{
    [Tooltip("The airpatrollers that wait at the start of the scene")]
    public Enemy[] airPatroller;
    [Tooltip("The death areas that are located at the start of the scene")]
    public StompRoomDeathArea[] deathAreas;
    private bool isTriggered;
    /// <summary>
    /// Combined with "isTriggered" and passed through Room.CreateKey to build the save key.
    /// </summary>
    private string baseKey = "StompRoomEventCheckpoint_";

    private void Start()
    {
        ApplyData();
    }

    private void OnTriggerEnter2D(Collider2D p_Collider)
    {
        if (isTriggered)
            return;

        if (p_Collider.CompareTag("Player"))
        {
            isTriggered = true;
            // The flag is saved before the targets are changed, so the event is recorded even if
            // one of them throws.
            SaveData();
            foreach (var air in airPatroller)
            {
                air.SaveRespawnAttribute(false);
            }
            foreach (var deathArea in deathAreas)
            {
                deathArea.SetDeathAreaBehaviour(true);
            }
        }
    }

    private string GetObjectKey()
    {
        return Room.CreateKey(baseKey + "isTriggered");
    }

    private void SaveData()
    {
        GameSaver.saveData[GetObjectKey()] = isTriggered.ToString();
    }

    private void ApplyData()
    {
        if (GameSaver.saveData.ContainsKey(GetObjectKey()))
        {
            // Stored as the string from bool.ToString, so Convert.ToBoolean reads back "True" or
            // "False".
            isTriggered = Convert.ToBoolean(GameSaver.saveData[GetObjectKey()]);
        }
    }
}
