/*
 * Marks the second start as enterable by storing "True" in the save data.
 */
using BloodmoonSamurai;
using UnityEngine;

public class ReleaseBossSceneOnInteraction : Interactable
{
    public override void Interact()
    {
        GameSaver.saveData["SecondStart_Enterable"] = true.ToString();
    }
}
