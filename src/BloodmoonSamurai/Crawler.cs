/*
 * Ground enemy that walks at maxSpeed in a stored direction, which starts from its facing and
 * flips on ChangeDirection. Two raycasts support turning: one looks ahead for Ground or Enemies,
 * the other looks down just past the front edge for ground to stand on. Falling speed grows with
 * gravity but is capped.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class Crawler : Enemy
    {
        [Header("Other")]
        [Tooltip("Free distance in front of the character until he turns the other way")]
        public float turnDistance = .2f;
        /// <summary>
        /// Sign applied to maxSpeed; ChangeDirection negates it.
        /// </summary>
        private float direction;


        protected override void Initialise()
        {
            base.Initialise();

            direction = GetFacing();

            SceneLinkedSMB<Crawler>.Initialise(entityAC, this);
        }


        public bool CheckForObstacle()
        {
            Vector2 size = GetComponent<BoxCollider2D>().size / 2f;
            // Starts 0.1 beyond the collider's half-width on the side direction points to, at
            // centre height.
            Vector2 pos = new Vector2(transform.position.x + (size.x + .1f) * direction, transform.position.y);
            Vector2 dir = Vector2.right * GetFacing();
            int layerMask = LayerMask.GetMask("Ground") | LayerMask.GetMask("Enemies");

            Debug.DrawRay(pos, dir * turnDistance);

            return Physics2D.Raycast(pos, dir, turnDistance, layerMask).collider != null;
        }

        public bool CheckForFrontGround()
        {
            Vector2 size = GetComponent<BoxCollider2D>().size / 2f;
            float distToGround = 1f;
            // False means no Ground within 1 unit below a point turnDistance past the front edge
            // at the collider's bottom.
            Vector2 pos = new Vector2(transform.position.x + (size.x + turnDistance) * direction, transform.position.y - size.y);
            Vector2 dir = Vector2.down;
            int layerMask = LayerMask.GetMask("Ground");

            return Physics2D.Raycast(pos, dir, distToGround, layerMask).collider != null;
        }

        public void GroundedHorizontalMovement()
        {
            SetHorizontalMovement(direction * maxSpeed);
        }

        public void ChangeDirection()
        {
            direction *= -1;
        }

        public override void AirborneVerticalMovement()
        {
            AddVerticalMovement(-gravity * Time.deltaTime);

            // Caps downward speed at gravity: with gravity 20, y never drops below -20.
            SetVerticalMovement(Mathf.Max(moveVector.y, -gravity));
        }

        public override void UpdateFacing()
        {
            // Zero counts as facing right.
            bool flipFacingLeft = direction < 0;

            if (flipFacingLeft)
            {
                spriteRenderer.flipX = !spriteOriginallyFacesLeft;
            }
            else
            {
                spriteRenderer.flipX = spriteOriginallyFacesLeft;
            }
        }
    }
}
