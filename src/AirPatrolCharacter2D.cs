/*
 * Skips EnemyCharacter2D's collision update by overriding SetCollisions without calling base.
 */
using UnityEngine;

public class AirPatrolCharacter2D : EnemyCharacter2D
{
    protected override void SetCollisions()
    {
    }
}
