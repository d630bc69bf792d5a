/*
 * Flying enemy that steers straight at one shared target Transform with speed maxSpeed, either
 * following a looping list of waypoints or chasing the Player. Patrol and Hunt both aim at that
 * target, but only Patrol advances it, once the enemy is within waypointRange or has not moved for
 * longer than maxIdleTime. HuntPlayer and StopHuntingPlayer swap the target between the Player and
 * the next waypoint and mirror the choice in the animator's isPlayerInRange bool. oldPos is
 * captured at the end of each physics step so IsStandingStill can measure movement since then.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class AirPatrol : Enemy
    {
        [Header("Other")]
        public Transform[] waypoints;
        [Tooltip("The maximum distance the enemy will follow the player until returning to his path")]
        public float maxFollowDistance = 15f;
        [Tooltip("The range to the next waypoint until the AirPatroller goes to the next waypoint")]
        public float waypointRange = .2f;
        [Tooltip("The amount of time the AirPatroller can stand still before flying to the next checkpoint")]
        public float maxIdleTime = 1.0f;
        [Tooltip("Can the enemy see the player trough a wall and start to attack him?")]
        public bool canSeeTroughWalls = true;

        [Header("Audio")]
        [SerializeField] private AudioSource audioSource;
        public AudioClip aggroSound;

        [HideInInspector]
        public bool wasKnockbacked;

        public float ElapsedFollowDistance { get; set; }
        /// <summary>
        /// Radius for detecting the Player, also drawn as a red wire sphere in the editor.
        /// </summary>
        public float aggroRange = 6f;


        private Transform target;
        /// <summary>
        /// Rotating queue of waypoints: the head is always the current patrol target, and
        /// GetNextWaypoint moves it to the tail.
        /// </summary>
        private List<Transform> waypointsList = new List<Transform>();
        private Vector3 oldPos;
        private float standingStillTime;

        protected readonly int hashIsPlayerInRangePara = Animator.StringToHash("isPlayerInRange");

        protected override void Initialise()
        {
            base.Initialise();

            // Hands this enemy to the animator's SceneLinkedSMB<AirPatrol> behaviours, which reach
            // it as monoBehaviour.
            SceneLinkedSMB<AirPatrol>.Initialise(entityAC, this);

            // waypoints needs at least one Transform, since GetNextWaypoint calls First, which
            // throws on an empty list.
            waypointsList = waypoints.ToList();

            // Rotates once before the first target: with waypoints A, B, C the list becomes B, C,
            // A and the enemy heads to B first.
            target = GetNextWaypoint();
        }

        protected override void CustomFixedUpdate()
        {
            base.CustomFixedUpdate();

            // Captured after the base step so the next IsStandingStill call compares against this
            // step's final position.
            oldPos = transform.position;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;

            Gizmos.DrawWireSphere(transform.position, aggroRange);
        }

        public void Patrol()
        {
            // Velocity of length maxSpeed toward the target; exactly on the target, normalized
            // gives zero and the enemy stops.
            Vector3 targetDirection = (target.position - transform.position).normalized * maxSpeed;

            SetHorizontalMovement(targetDirection.x);
            SetVerticalMovement(targetDirection.y);

            // The standing-still check lets a patroller blocked short of a waypoint give up on it
            // and move on.
            if (IsNearWaypoint() || IsStandingStill())
            {
                NextWaypoint();
            }
        }

        public void Hunt()
        {
            Vector3 targetDirection = (target.position - transform.position).normalized * maxSpeed;

            SetHorizontalMovement(targetDirection.x);
            SetVerticalMovement(targetDirection.y);
        }

        public bool IsStandingStill()
        {
            float velocity = (transform.position - oldPos).magnitude;

            if (Mathf.Approximately(velocity, 0))
            {
                // Grows only while the distance to oldPos stays approximately zero; with
                // maxIdleTime 1 and 0.02 s steps it must stay put for more than 50 calls.
                standingStillTime += Time.deltaTime;
            }
            else
            {
                standingStillTime = 0f;
            }

            if (standingStillTime > maxIdleTime)
            {
                // Reset so another full maxIdleTime must pass before it reports stuck again.
                standingStillTime = 0f;
                return true;
            }

            return false;
        }

        private bool IsNearWaypoint()
        {
            return Vector3.Distance(transform.position, target.position) < waypointRange;
        }

        private void NextWaypoint()
        {
            target = GetNextWaypoint();
        }

        public Transform GetNextWaypoint()
        {
            // With one waypoint, the same Transform is removed, re-added and returned every time.
            Transform firstElement = waypointsList.First();
            waypointsList.Remove(firstElement);
            waypointsList.Add(firstElement);

            return waypointsList.First();
        }

        private void SetTarget(Transform p_Target)
        {
            target = p_Target;
        }

        public Vector3 GetOldPos()
        {
            return oldPos;
        }

        public override void UpdateFacing()
        {
            bool flipFacingLeft = moveVector.x < 0;
            bool flipFacingRight = !flipFacingLeft;

            if (flipFacingLeft)
            {
                spriteRenderer.flipX = !spriteOriginallyFacesLeft;
            }
            else if (flipFacingRight)
            {
                spriteRenderer.flipX = spriteOriginallyFacesLeft;
            }
        }

        public void HuntPlayer()
        {
            // Needs a Player in the scene; its Transform becomes the chase target.
            SetTarget(FindObjectOfType<Player>().transform);

            entityAC.SetBool(hashIsPlayerInRangePara, true);
        }

        public void StopHuntingPlayer()
        {
            // Rotates the queue again, so the waypoint it was heading to before the chase is
            // skipped: with B, C, A it resumes toward C.
            SetTarget(GetNextWaypoint());

            entityAC.SetBool(hashIsPlayerInRangePara, false);
        }

        public bool CheckPlayerInRange()
        {
            return IsTargetInSearchRange(FindObjectOfType<Player>().transform);
        }

        private bool IsTargetInSearchRange(Transform p_Target)
        {
            bool inRange = Vector3.Distance(p_Target.position, transform.position) < aggroRange;

            if (!canSeeTroughWalls)
            {
                if(inRange)
                {
                    // The line-of-sight ray runs from this enemy to the Player for exactly their
                    // distance, against the Ground layer only; any hit in between hides the
                    // Player.
                    Vector3 distPlayer = FindObjectOfType<Player>().transform.position - transform.position;

                    RaycastHit2D hit = Physics2D.Raycast(transform.position, distPlayer.normalized, 
                                                         distPlayer.magnitude, LayerMask.GetMask("Ground"));
                    inRange = inRange && hit.collider == null;
                }
                else
                {
                    inRange = false;
                }
            }

            return inRange;
        }

        public bool IsPlayerAlive()
        {
            return FindObjectOfType<PlayerHealth>().Health > 0;
        }

        public enum Sound
        {
            aggroSound = 0,
        }

        public virtual void PlaySound(Sound sound)
        {
            if (isMuted) { return; }

            audioSource.loop = false;

            switch (sound)
            {
                case Sound.aggroSound:

                    audioSource.PlayOneShot(aggroSound); 
                    break;
            }
        }
    }
}
