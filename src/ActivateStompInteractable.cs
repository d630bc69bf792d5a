/*
 * Lets something fire the player's stomp ability by treating it as an interaction.
 */
using BloodmoonSamurai;
using UnityEngine;

public class ActivateStompInteractable : Interactable
{
    public override void Interact()
    {
        FindObjectOfType<Player>().stomp.Use();
    }
}
