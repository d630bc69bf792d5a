/// <summary>
/// Character2D for enemies which have no ceiling collision, as the enemy scripts aren't handling all its functionalities
/// </summary>
using UnityEngine;

public class EnemyCharacter2D : Character2D
{
    protected override void SetCollisions()
    {
        IsGrounded = IsColliding(Vector2.down);
    }
}
