/*
 * A bullet that appears with only its awake particle showing, then after waitTime reveals its
 * graphics and flies along its right axis. Update adds up scaled time alive, and FixedUpdate works
 * out isActive from it. Player attacks and the Ground layer can destroy it at any time, but it
 * only hurts the player once it is active. Die detaches the death particle so its effect outlives
 * the bullet.
 */
using UnityEngine;

namespace BloodmoonSamurai {

    public class StaticShootingBullet : MonoBehaviour {

        [Tooltip("The gameobject containing the graphics of this object.")]
        public GameObject gfx;
        [Tooltip("Reference to the instanced particle in the projectile prefab")]
        public ParticleSystem awakeParticle;
        [Tooltip("Reference to the instanced particle in the projectile prefab")]
        public ParticleSystem deathParticle;

        public float speed = 10f;

        public int damage = 1;

        [Tooltip("Time the projectile waits before being active")]
        public float waitTime = 1f;
        private float timeAlive;
        private bool isActive; // Activator; True if object is ready

        private void Awake() {
            TriggerParticle(awakeParticle);
            // Graphics stay hidden during the wait; FixedUpdate shows them when the bullet becomes
            // active.
            gfx.SetActive(false);
        }

        private void Update() {
            timeAlive += Time.deltaTime;
        }

        private void FixedUpdate() {
            // With waitTime 1 and speed 10, the bullet sits still for one second and then moves 10
            // units per second.
            isActive = timeAlive >= waitTime;

            if (isActive) {
                if (!gfx.activeSelf) { gfx.SetActive(true); }
                Move();
            }
        }

        private void Move() {
            Vector3 newPos = transform.position + transform.right * speed * Time.deltaTime;
            GetComponent<Rigidbody2D>().MovePosition(newPos);
        }

        private void TriggerParticle(ParticleSystem particle) {
            particle.Play();
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            // Checked first, so a PlayerAttack hit destroys the bullet even before it is active;
            // an inactive bullet passes through the player without harm.
            if (collision.CompareTag("PlayerAttack")) {
                Die();
            }
            else if (collision.CompareTag("Player") && isActive) {
                collision.GetComponent<Entity>().ApplyKnockback(transform);
                collision.GetComponent<CharacterHealth>().DoDamage(damage);
                Die();
            }
            else if (collision.gameObject.layer == LayerMask.NameToLayer("Ground")) {
                Die();
            }
        }

        private void Die() {
            // Moving the particle to this object's parent keeps it alive when the bullet is
            // destroyed; it is removed after its main duration.
            deathParticle.transform.SetParent(transform.parent);
            TriggerParticle(deathParticle);
            Destroy(deathParticle.gameObject, deathParticle.main.duration);
            Destroy(gameObject);
        }
    }
}
