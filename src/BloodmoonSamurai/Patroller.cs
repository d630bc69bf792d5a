using UnityEngine;

/// <summary>
/// Basic enemy moving around persistently. Player can only be damaged in contact with enemy
/// </summary>
namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class Patroller : Enemy
    {
        public enum Sound
        {
            chargeSound,
            dashSound
        };

        [Tooltip("Can the enemy see the player trough a wall and start to attack him?")]
        public bool canSeeTroughWalls;
        public Dash dash;

        float direction;

        [Header("Audio")]
        [SerializeField]
        AudioSource audioSource;
        public AudioClip chargeSound;
        public AudioClip dashSound;

        [Header("Other")]
        [Tooltip("Free distance in front of the character until he turns the other way")]
        public float turnDistance = 0.2f;
        public float searchRange = 10f;

        protected override void Initialise()
        {
            base.Initialise();

            direction = GetFacing();              // Set direction to initial character facing direction
            SceneLinkedSMB<Patroller>.Initialise(entityAC, this);
            dash.Initialise(this);
        }

        void OnDrawGizmos()
        {
            // Draws the search range
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, searchRange);
        }

        public bool CheckForObstacles()
        {
            Vector2 offsetFromCenter = GetComponent<BoxCollider2D>().size / 2;          // The total distance from the center to the borders of the collider
            Vector2 rayStart = new Vector2(transform.position.x + (offsetFromCenter.x + 0.1f) * direction, transform.position.y);                 // The ray starts in the front of the enemy
            Vector2 rayDirection = Vector2.right * GetFacing();                         // The ray shoots in the the movedirection (facing direction)
            int onlyHitTheseLayers = LayerMask.GetMask("Ground") | LayerMask.GetMask("Enemies");        // The ray can only hit collider on the ground or platform layer

            RaycastHit2D hit = Physics2D.Raycast(rayStart, rayDirection, turnDistance, onlyHitTheseLayers);             // Shoot the ray

            return hit.collider != null;
        }

        public bool CheckForFrontGround()
        {
            Vector2 offsetFromCenter = GetComponent<BoxCollider2D>().size / 2;          // The total distance from the center to the borders of the collider
            float rayLength = 1;                                                        // The raylenght is one so it hits the ground
            Vector2 rayStart = new Vector2(transform.position.x + (offsetFromCenter.x + turnDistance) * direction, transform.position.y - offsetFromCenter.y);     // The ray starts in the front and on the bottom of the enemy
            Vector2 rayDirection = Vector2.down;                                        // The ray shoots downwards
            int onlyHitTheseLayers = LayerMask.GetMask("Ground");                       // The ray can only hit collider on the ground or platform layer

            RaycastHit2D hit = Physics2D.Raycast(rayStart, rayDirection, rayLength, onlyHitTheseLayers);               // Shoot the ray

            return hit.collider != null;
        }

        public void GroundedHorizontalMovement()
        {
            SetHorizontalMovement(direction * maxSpeed);
        }

        public override void GroundedHorizontalMovement(float directionX)
        {
            SetHorizontalMovement(directionX * maxSpeed);
        }

        public void ChangeDirection()
        {
            direction *= -1;
        }

        public void LookAtTarget(Transform p_Target)
        {
            direction = (p_Target.position.x - transform.position.x) > 0 ? 1 : -1;
        }

        public bool IsTargetInSearchRange(Transform p_Target)
        {
            bool isTargetInSearchRange = Vector3.Distance(p_Target.position, transform.position) < searchRange;  // Checks if target is in a certain range

            if (!canSeeTroughWalls)
            {
                if (isTargetInSearchRange)
                {
                    // Checks if anything does block the targets (player) sight and sets the target to untargetable
                    Vector3 direction = FindObjectOfType<Player>().transform.position - transform.position;
                    RaycastHit2D hit = Physics2D.Raycast(transform.position, direction.normalized, direction.magnitude, LayerMask.GetMask("Ground"));
                    isTargetInSearchRange = isTargetInSearchRange && hit.collider == null;
                }
                else
                {
                    isTargetInSearchRange = false;
                }
            }

            return isTargetInSearchRange;
        }

        public override void AirborneVerticalMovement()
        {
            AddVerticalMovement(-gravity * Time.deltaTime);
            SetVerticalMovement(Mathf.Max(moveVector.y, -gravity));
        }

        public override void UpdateFacing()
        {
            bool facingLeft = direction < 0;
            if (facingLeft)
            {
                spriteRenderer.flipX = !spriteOriginallyFacesLeft;
            }
            else
            {
                spriteRenderer.flipX = spriteOriginallyFacesLeft;
            }
        }

        public virtual void PlaySound(Sound sound)
        {
            if (isMuted)
            {
                return;
            }

            audioSource.loop = false;

            switch (sound)
            {
                case Sound.chargeSound:
                    audioSource.PlayOneShot(chargeSound);
                    break;

                case Sound.dashSound:
                    audioSource.PlayOneShot(dashSound);
                    break;
            }
        }
    }
}
