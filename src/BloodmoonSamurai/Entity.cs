/*
 * Provides the movement, knockback, facing, animation-trigger and sound handling shared by
 * characters that use a Character2D component. Callers build moveVector each step through the
 * Set/Add helpers and the gravity methods before handing it to the controller. Knockback is added
 * into moveVector and decays by a fixed fraction on every UpdateKnockback call. Facing exists only
 * as SpriteRenderer.flipX together with spriteOriginallyFacesLeft, and GetFacing reads it back as
 * -1 or 1. Die and Spawn fire animator triggers, and Die can also start a global hitlag through
 * the player's Hitlag component.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    [RequireComponent(typeof(Character2D))]
    public class Entity : MonoBehaviour {
        [Header("References")]
        public SpriteRenderer spriteRenderer;
        [Tooltip("If the original sprite faces to the left")]
        public bool spriteOriginallyFacesLeft;
        public Animator entityAC;
        [HideInInspector]
        public Character2D char2D;
        [HideInInspector]
        public Vector2 moveVector;
        public Vector2 knockback;
        /// <summary>
        /// Sign of the last knockback direction (1 or -1), used to decay x toward zero from the
        /// right side; it is 0 until the first knockback, which selects the leftward branch.
        /// </summary>
        private float knockbackDirX;

        [Header("Audio")]
        [SerializeField]
        private AudioSource baseAudioSource;
        public AudioClip walkSound;
        public AudioClip damageSound;
        public AudioClip hitSound;
        public AudioClip deathSound;
        [Tooltip("Use this for multiple enemies at one place, such as the static shooting nest. Mute every enemy except one to prevent extremely loud sounds")]
        public bool isMuted;

        [Header("Movement")]
        public float maxSpeed = 10f;
        public float acceleration = 100f;
        public float deceleration = 100f;
        public float gravity = 40f;
        public float maxFallspeed = 20f;

        [Header("Knockback")]
        [Range(0f, 1f), Tooltip("Higher values result in faster knockback decrease")]
        public float knockbackDecceleration = 0.6f;
        [Tooltip("The strength of the knockback on the individual axis.")]
        public Vector2 knockbackStrength = new Vector2(15f, 8f);
        private bool isKnockbackable = true;

        [Header("Hitlag")]
        public float hitlagTime = 0.1f;
        public float hitlagScale = 0.07f;

        /// <summary>
        /// Animator parameter names are hashed once per instance so later animator calls skip
        /// string lookups.
        /// </summary>
        protected readonly int hashHorizontalSpeedPara = Animator.StringToHash("movementHor");
        protected readonly int hashVerticalSpeedPara = Animator.StringToHash("movementVer");
        protected readonly int hashIsGroundedPara = Animator.StringToHash("isGrounded");
        protected readonly int hashDiePara = Animator.StringToHash("Die");
        protected readonly int hashSpawnPara = Animator.StringToHash("Spawn");

        [SerializeField, Range(0.001f, 0.33f)]
        private float hitSfx_PitchVariance = 0.25f;

        private void Awake() {
            // Initialise is virtual so subclasses can extend setup; char2D is assigned here,
            // before any Start runs.
            Initialise();
        }

        protected virtual void Initialise() {
            char2D = GetComponent<Character2D>();
        }

        public void Teleport(Vector3 p_NewPos) {
            transform.position = p_NewPos;
        }


        /// <summary>
        /// Each call adds the current knockback into moveVector and then shrinks it, so it must run
        /// once per physics step before the move.
        /// </summary>
        protected virtual void UpdateKnockback() {
            moveVector += knockback;
            // Only upward knockback decays: with 0.6 and y 8, later calls leave 3.2, then 1.28. A
            // negative y is left unchanged because Max clamps the reduction to zero.
            knockback -= new Vector2(0, Mathf.Max(0, knockback.y * knockbackDecceleration));
            // For a rightward push x shrinks by the fraction while positive. For a leftward push
            // Min keeps the reduction negative, so x of -15 becomes -6.
            if (knockbackDirX > 0)
                knockback.x -= Mathf.Max(0, knockback.x * knockbackDecceleration);
            else
                knockback.x -= Mathf.Min(0, knockback.x * knockbackDecceleration);
        }

        public virtual void ApplyKnockback(Transform p_ApplierTransform) {
            if (!isKnockbackable)
                return;

            // The push points away from the applier: 1 when this entity is to its right, and -1
            // otherwise, including equal positions.
            knockbackDirX = transform.position.x - p_ApplierTransform.position.x > 0 ? 1 : -1;
            knockback = knockbackStrength;
            knockback.x *= knockbackDirX;
        }

        public virtual void ApplyKnockback(Transform p_ApplierTransform, float p_Amplifier) {
            if (!isKnockbackable)
                return;

            knockbackDirX = transform.position.x - p_ApplierTransform.position.x > 0 ? 1 : -1;
            // The amplifier scales both axes, so 2 with the default strength (15, 8) gives (30,
            // 16) before the direction sign is applied.
            knockback = knockbackStrength * p_Amplifier;
            knockback.x *= knockbackDirX;
        }

        public virtual bool CheckForGround() {
            // Querying the ground also keeps the animator's grounded flag in sync.
            bool isGrounded = char2D.IsGrounded;

            entityAC.SetBool(hashIsGroundedPara, isGrounded);

            return isGrounded;
        }

        public virtual void GroundedHorizontalMovement(float directionX = 0f) {
            SetHorizontalMovement(directionX * maxSpeed);
        }

        public virtual void GroundedHorizontalMovement(bool p_UseInput, float p_SpeedScale = 1f) {
        }

        /// <summary>
        /// Adds one step of gravity and clamps the downward speed to one step, keeping a small
        /// steady push into the ground. For example, gravity 40 with a 0.02 s step gives -0.8.
        /// </summary>
        public virtual void GroundedVerticalMovement() {
            AddVerticalMovement(-gravity * Time.deltaTime);
            if (moveVector.y < -gravity * Time.deltaTime) {
                SetVerticalMovement(-gravity * Time.deltaTime);
            }
        }

        public virtual void AirborneVerticalMovement() {
            // Vertical speed is reset when it is near zero or when rising into a ceiling, so
            // upward motion ends at the ceiling before gravity is added.
            if (Mathf.Approximately(moveVector.y, 0f) || (char2D.IsCeilinged && moveVector.y > 0f)) {
                SetVerticalMovement(0f);
            }

            AddVerticalMovement(-gravity * Time.deltaTime);

            // The fall speed is capped at maxFallspeed, 20 by default.
            SetVerticalMovement(Mathf.Max(moveVector.y, -maxFallspeed));
        }

        public virtual void SetVerticalMovement(float p_NewVerticalMovement) {
            this.moveVector.y = p_NewVerticalMovement;
        }

        public virtual void AddVerticalMovement(float p_VerticalIncrement) {
            this.moveVector.y += p_VerticalIncrement;
        }

        public virtual void SetHorizontalMovement(float p_NewHorizontallMovement) {
            this.moveVector.x = p_NewHorizontallMovement;
        }

        public virtual void UpdateFacing() {
            bool faceLeft = false;
            bool faceRight = false;

            // Facing follows the Horizontal axis only while control is enabled; with no axis input
            // or control off, the sprite keeps its current facing.
            if (CustomInput.CanControl()) {
                faceLeft = Input.GetAxisRaw("Horizontal") < 0;
                faceRight = Input.GetAxisRaw("Horizontal") > 0;
            }

            if (faceLeft) {
                // flipX is relative to the art's native direction, so art that already faces left
                // needs no flip to face left.
                spriteRenderer.flipX = !spriteOriginallyFacesLeft;
            }

            else if (faceRight) {
                spriteRenderer.flipX = spriteOriginallyFacesLeft;
            }
        }

        public virtual void UpdateFacing(bool p_FaceLeft) {
            if (p_FaceLeft) {
                spriteRenderer.flipX = !spriteOriginallyFacesLeft;
            } else {
                spriteRenderer.flipX = spriteOriginallyFacesLeft;
            }
        }

        public float GetFacing() {
            // Returns -1 when the sprite visibly faces left, which is when flipX differs from the
            // native-left flag.
            return spriteRenderer.flipX != spriteOriginallyFacesLeft ? -1f : 1f;
        }

        public virtual void Die(bool useHitlag = true) {
            entityAC.SetTrigger(hashDiePara);

            if (useHitlag) {
                StartHitlag();
            }
        }

        public virtual void Spawn() {
            entityAC.SetTrigger(hashSpawnPara);
        }

        public void StartHitlag() {
            // The player's Hitlag is looked up on each call, and Hitlag ignores the request if a
            // lag is already running.
            FindObjectOfType<Player>().GetComponent<Hitlag>().Pause(hitlagTime, hitlagScale);
        }

        public void ActivateKnockback() {
            isKnockbackable = true;
        }

        public void DeactivateKnockback() {
            isKnockbackable = false;
        }

        public enum BaseSound { walkSound, damageSound, hitSound, deathSound }
        public virtual void PlayBaseSound(BaseSound sound) {
            if (!isMuted) {
                // Loop and pitch are reset on every call, so the walk loop and the randomised
                // damage pitch only apply in their own cases.
                baseAudioSource.loop = false;
                baseAudioSource.pitch = 1;

                switch (sound) {
                    // The walk sound replaces the source's clip and loops until PauseSound stops
                    // the source; the other sounds are one-shots.
                    case BaseSound.walkSound: baseAudioSource.loop = true; baseAudioSource.clip = walkSound; baseAudioSource.Play(); break;
                    case BaseSound.deathSound: baseAudioSource.PlayOneShot(deathSound); break;
                    // With the default variance of 0.25, the pitch falls between 0.75 and 1.25.
                    case BaseSound.damageSound: baseAudioSource.pitch = Random.Range(1 - hitSfx_PitchVariance, 1 + hitSfx_PitchVariance); baseAudioSource.PlayOneShot(damageSound); break;
                    case BaseSound.hitSound: baseAudioSource.PlayOneShot(hitSound); break;
                }
            }
        }

        public void PauseSound() {
            baseAudioSource.Stop();
        }

        public bool IsSoundPlaying() {
            return baseAudioSource.isPlaying;
        }
    }
}
