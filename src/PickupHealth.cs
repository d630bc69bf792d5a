/*
 * After the base pickup logic, raises the player's maximum health by additionalHealth.
 */
using UnityEngine;
using BloodmoonSamurai;

public class PickupHealth : Pickup {

    public int additionalHealth = 1;

    protected override void PickUp() {
        base.PickUp();
        FindObjectOfType<PlayerHealth>().AddMaxHealth(additionalHealth);
    }
}
