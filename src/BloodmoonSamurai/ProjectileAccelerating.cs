/*
 * A projectile that stays inert until StartMoving is called. It then creeps forward for waitTime
 * seconds and afterwards accelerates along its up axis, up to a capped multiplier. Awake disables
 * its BoxCollider2D and varies acceleration and maxAccelSpeed for each instance. StartMoving turns
 * the collider back on and allows Move to run.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class ProjectileAccelerating : Projectile {

        [Header("Accelerating Projectile")]
        [Tooltip("The time this object waits before starting to move")]
        public float waitTime = 2f;
        public float acceleration = 2f;
        [Tooltip("'Maximum Acceleration Speed'")]
        public float maxAccelSpeed = 15f;
        private float internAccel;

        private float timer = 0;

        private bool canMove;


        private void Awake() {
            // Keeps the projectile from hitting anything until StartMoving is called.
            GetComponent<BoxCollider2D>().enabled = false;
            // Each instance gets a maxAccelSpeed within ±2 and an acceleration within ±0.5 of the
            // set values, so shots in a volley spread out.
            maxAccelSpeed += Random.Range(-2f, 2f);
            acceleration += Random.Range(-0.5f, 0.5f);
        }

        public void StartMoving() {
            canMove = true;
            GetComponent<BoxCollider2D>().enabled = true;
        }

        protected override void Move() {
            if (!canMove) { return; }

            // timer only advances once canMove is set, so the wait is counted from StartMoving.
            timer += Time.deltaTime;
            float accelCoef = 0.2f;

            if (timer < waitTime) {
                // Move slowly until waitTime is over
                Vector3 accelPos = transform.position + transform.up * speed * Time.deltaTime * accelCoef;
                GetComponent<Rigidbody2D>().MovePosition(accelPos);
                accelCoef += 0.2f;
                return;
            }

            // Accelerate
            internAccel += Time.deltaTime * acceleration;
            internAccel = Mathf.Min(maxAccelSpeed, internAccel);
            // internAccel grows by acceleration per second and multiplies speed. With speed 10 and
            // acceleration 2, one second after the wait the projectile moves 20 units per second,
            // and it never goes past 10 × maxAccelSpeed.
            Vector3 newPos = transform.position + transform.up * speed * internAccel * Time.deltaTime;
            GetComponent<Rigidbody2D>().MovePosition(newPos);
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                p_Collider.GetComponent<Entity>().ApplyKnockback(transform);
                p_Collider.GetComponent<CharacterHealth>().DoDamage(damage);
            }
        }
    }
}
