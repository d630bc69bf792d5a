/*
 * A straight-flying projectile that knocks back and damages the player on trigger contact. In
 * Awake it may replace itself with a fresh instance of projectilePrefab that carries the same
 * speed and damage. Otherwise FixedUpdate moves it along its up axis through its Rigidbody2D.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class Projectile : MonoBehaviour {

        [Header("Base Projectile")]
        public GameObject projectilePrefab;

        public float speed = 10f;

        public int damage = 1;

        private void Awake() {
            Reinstance();
        }

        private void Reinstance() {
            // With no prefab set, this object stays and acts as the live projectile.
            if (projectilePrefab == null) { return; }

            GameObject newProjectile = Instantiate(projectilePrefab, transform.position, transform.rotation);
            newProjectile.GetComponent<Projectile>().speed = speed;
            newProjectile.GetComponent<Projectile>().damage = damage;
            // The new instance takes only speed and damage from this object; every other setting
            // comes from the prefab.
            Destroy(gameObject);
        }


        private void FixedUpdate() {
            Move();
        }

        protected virtual void Move() {
            // Moves at speed + 1 units per second along transform.up, so the default speed of 10
            // gives 11.
            Vector3 newPos = transform.position + transform.up * (speed + 1) * Time.deltaTime;
            GetComponent<Rigidbody2D>().MovePosition(newPos);
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                p_Collider.GetComponent<Entity>().ApplyKnockback(transform);
                p_Collider.GetComponent<CharacterHealth>().DoDamage(damage);
            }
        }

        public void Die() {
            Destroy(gameObject);
        }
    }
}
