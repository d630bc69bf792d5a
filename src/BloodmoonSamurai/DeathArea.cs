/*
 * Punishes anything that falls into this trigger. A Player-tagged collider takes damage and then
 * respawns. A collider on the "Enemies" layer dies. The two checks are independent, so an object
 * matching both gets both. Both handlers are virtual so subclasses can replace either reaction.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class DeathArea : MonoBehaviour
    {
        public int damage = 1;

        private void OnTriggerEnter2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
            {
                PlayerEntered(p_Collider);
            }

            if (p_Collider.gameObject.layer == LayerMask.NameToLayer("Enemies"))
            {
                EnemyEntered(p_Collider);
            }
        }

        public virtual void PlayerEntered(Collider2D p_Collider)
        {
            // Damage is applied before Spawn, so the hit lands while the player is still at the
            // death position.
            p_Collider.GetComponent<CharacterHealth>().DoDamage(damage);
            p_Collider.GetComponent<Player>().Spawn();
        }

        public virtual void EnemyEntered(Collider2D p_Collider)
        {
            p_Collider.GetComponent<Entity>().Die(false);
        }
    }
}
