/*
 * Adds enemy behaviour to the shared entity: a saved respawn flag, contact damage passed to a
 * child hitbox, a randomised animation start, and a random health pack drop on death. On Start the
 * enemy deactivates itself if its saved flag says it may not spawn. On Die it writes canRespawn
 * under that same key, so an enemy with canRespawn off stays gone on later loads.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class Enemy : Entity {
        [Header("Enemy")]
        public EnemyType type;
        public GameObject healthpack;
        public GameObject hitbox;
        [Tooltip("Should the enemy respawn when he was killed once and the player reenters the scene")]
        public bool canRespawn;
        [Range(0f, 100f)]
        public float dropchance = 5f;
        [Tooltip("The damage the player gets when touching this enemy.")]
        public int contactDamage = 1;

        protected override void Initialise() {
            base.Initialise();
            StartAnimationRandomized();

            hitbox.GetComponent<DamagePlayerOnContact>().SetDamage(contactDamage);
        }

        private void Start() {
            if (!CanSpawn()) {
                gameObject.SetActive(false);
            }
        }

        public void StartAnimationRandomized() {
            // Restarts the current state on all layers (-1) at a random normalised time between 0
            // and 1, so enemies of one kind don't animate in lockstep.
            entityAC.Play(entityAC.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, Random.Range(0f, 1f));
        }

        private bool CanSpawn() {
            if (GameSaver.saveData.ContainsKey(CreateObjectKey())) {
                // Saved values come from SaveRespawnAttribute as "True" or "False", which
                // Convert.ToBoolean parses back.
                return System.Convert.ToBoolean(GameSaver.saveData[CreateObjectKey()]);
            }
            return true;
        }

        private string CreateObjectKey() {
            return Room.CreateKey("Enemy_" + name + "_CanRespawn");
        }

        private void FixedUpdate() {
            CustomFixedUpdate();
        }

        protected virtual void CustomFixedUpdate() {
            UpdateKnockback();
            // UpdateKnockback has just added the knockback into moveVector, so it must run before
            // Move.
            char2D.Move(moveVector * Time.deltaTime);
        }

        protected override void UpdateKnockback() {
            base.UpdateKnockback();

            // The knockback animation flag is only updated while the enemy is alive.
            if (GetComponent<CharacterHealth>().Health > 0)
                entityAC.SetBool("isKnockback", knockback.magnitude > 0.01);
        }

        public override void Die(bool useHitlag = true) {
            base.Die(useHitlag);

            SaveRespawnAttribute(canRespawn);

            // With the default dropchance of 5, a roll in 0 to 100 at or below 5 drops a pack,
            // about one kill in twenty.
            if (Random.Range(0f, 100f) <= dropchance) {
                Instantiate(healthpack, transform.position, Quaternion.identity);
            }

            hitbox.SetActive(false);
        }

        public void SaveRespawnAttribute(bool p_CanRespawn) {
            canRespawn = p_CanRespawn;
            // Concatenating the bool with "" stores "True" or "False".
            GameSaver.saveData[CreateObjectKey()] = p_CanRespawn + "";
        }
    }
}
