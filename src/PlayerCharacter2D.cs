/// <summary>
/// Character2D for the player, which checks both ceiling and ground collisions
/// </summary>
using UnityEngine;

public class PlayerCharacter2D : Character2D
{

    protected override void SetCollisions()
    {
        IsCeilinged = IsColliding(Vector2.up);
        IsGrounded = IsColliding(Vector2.down);
    }

    /// <summary>
    /// Rayscasts and returns the point below the initial position with the height of the players collider as offset
    /// </summary>
    public Vector3 GetGroundedPosition(Vector3 p_InitialPosition)
    {
        RaycastHit2D hit = Physics2D.Raycast(p_InitialPosition, Vector2.down, 100, LayerMask.GetMask("Ground"));
        if (!hit)
        {
            return Vector3.zero;
        }

        Vector3 returnPos = hit.point;
        returnPos.y += GetComponent<BoxCollider2D>().size.y / 2;
        return returnPos;
    }
}
