/*
 * Collects movement requested through Move during a step and applies it in FixedUpdate through
 * Rigidbody2D.MovePosition, then runs the SetCollisions hook that subclasses override.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class Character2D : MonoBehaviour
{
    public bool IsCeilinged { get; protected set; }
    public bool IsGrounded { get; set; }
    [Tooltip("The maximum speed this character can move at all.")]
    public float maxOverallSpeed = 10.0f;
    [Tooltip("The distance to the ground that checks if the player is on the ground. Starting from the bottom of the collider. (Also works for the ceiling check)")]
    public float distToGround = 0.1f;

    protected Vector2 nextMovement = Vector2.zero;

    private void FixedUpdate()
    {
        MoveInternal();
        SetCollisions();
    }


    public void Move(Vector2 movement)
    {
        nextMovement += movement;
    }

    protected virtual void MoveInternal()
    {
        // Caps each step at maxOverallSpeed × deltaTime: with 10 and 0.02 s, at most 0.2 units;
        // the rest is lost when nextMovement is cleared.
        Vector2 pos = Vector2.MoveTowards((Vector2)transform.position, (Vector2)transform.position + nextMovement, maxOverallSpeed * Time.deltaTime);
        GetComponent<Rigidbody2D>().MovePosition(pos);
        nextMovement = Vector2.zero;
    }

    protected virtual void SetCollisions()
    { }

    protected bool IsColliding(Vector2 direction)
    {
        Vector2 size = GetComponent<BoxCollider2D>().size / 2f;
        // Starts at the collider's left edge, half its height along direction, so it suits up or
        // down checks.
        Vector2 pos = (Vector2)transform.position + (Vector2.left * size.x + direction * size.y);

        // Casts three Ground rays from the left edge, centre and right edge, returning true on the
        // first hit.
        for (int i = 0; i < 3; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(pos, direction, distToGround, LayerMask.GetMask("Ground"));
            Debug.DrawRay(pos, direction * distToGround);

            pos.x += size.x;

            if (hit.collider != null)
            {
                return true;
            }
        }

        return false;
    }
}
