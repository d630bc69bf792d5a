/*
 * A platform that travels toward a target transform once Interact is called, and later returns to
 * where it started. FixedUpdate moves it toward the target while moveToTarget is set, and toward
 * the Awake-time start position otherwise. The flag is cleared only when the platform is within
 * 0.1 units of the target and the player is not standing on it, so a rider is held at the target.
 * Collisions with the Player tag track whether someone is riding, and the move sound replays while
 * the platform moves.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class MovingPlatform : Interactable {
        [Tooltip("The target to where the platform moves to.")]
        public Transform target;

        private Vector3 startPos;
        private Vector3 currTarget;

        [Tooltip("Alter to change the platform speed")]
        public float speed = 8f;

        private bool playerOnPlatform;

        private bool moveToTarget;

        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip moveSound;
        public enum Sound {
            moveSound
        }

        private void Awake() {
            // World position captured once; whenever moveToTarget is false, the platform heads
            // back here.
            startPos = transform.position;
        }

        #region Collision

        private void OnDrawGizmos() {
            if (target == null) { return; }

            // Besides drawing the gizmo, this clamps the target to the platform's local y axis
            // with a non-negative y, so the path runs straight along that axis.
            target.localPosition = new Vector3(0, Mathf.Max(0, target.localPosition.y));

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, target.position);
        }

        private void OnCollisionEnter2D(Collision2D collision) {
            if (collision.collider.CompareTag("Player")) {
                playerOnPlatform = true;
            }
        }
        private void OnCollisionExit2D(Collision2D collision) {
            if (collision.collider.CompareTag("Player")) {
                playerOnPlatform = false;
            }
        }

        #endregion
        #region Update

        private void FixedUpdate() {

            if (moveToTarget) {
                MoveToTarget();
                return;
            }

            MoveToStartPos();
        }

        public override void Interact() {
            moveToTarget = true;
        }

        #endregion
        #region Movement

        private void MoveToStartPos() {
            MoveInternal(startPos);
        }

        private void MoveToTarget() {
            // Arriving does not end the trip while the player rides, so the platform waits at the
            // target until they step off.
            if (IsTargetInRange(target.position) && !playerOnPlatform) { moveToTarget = false; }
            MoveInternal(target.position);
        }

        private bool IsTargetInRange(Vector3 targetPos) {
            return (Vector3.Distance(transform.position, targetPos) <= 0.1f);
        }

        private void MoveInternal(Vector3 targetPos) {
            // Anything within 0.1 units counts as arrived, which stops the movement and cuts the
            // move sound.
            if (IsTargetInRange(targetPos)) { audioSource.Stop(); return; }
            Vector3 direction = (targetPos - transform.position).normalized;

            transform.position += direction * speed * Time.deltaTime;

            // The clip plays as a non-looping one-shot, so it is started again each time it
            // finishes while the platform is still moving.
            if (!audioSource.isPlaying) PlaySound(Sound.moveSound);
        }

        #endregion

        #region AudioControl

        public virtual void PlaySound(Sound sound) {
            audioSource.loop = false;
            switch (sound) {
            case Sound.moveSound:
                audioSource.PlayOneShot(moveSound);
                break;
            default:
                break;
            }
        }

        #endregion
    }
}
