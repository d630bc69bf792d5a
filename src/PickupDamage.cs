/*
 * After the base pickup logic, raises the player's attack damage by additionalDamage.
 */
using BloodmoonSamurai;
using UnityEngine;

public class PickupDamage : Pickup {

    public int additionalDamage = 1;

    protected override void PickUp() {
        base.PickUp();
        FindObjectOfType<Player>().attack.AddDamage(additionalDamage);
    }
}
