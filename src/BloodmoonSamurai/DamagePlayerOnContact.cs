/*
 * Hurts and knocks back a Player-tagged collider on every physics step it stays inside this
 * trigger. The damage is 0 until SetDamage is called.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    public class DamagePlayerOnContact : MonoBehaviour
    {
        private int damage;

        public void SetDamage(int p_Damage)
        {
            this.damage = p_Damage;
        }

        private void OnTriggerStay2D(Collider2D p_Collision)
        {
            if (p_Collision.CompareTag("Player"))
            {
                // Knockback is pushed away from this object's transform before the damage is
                // applied.
                p_Collision.GetComponent<Entity>().ApplyKnockback(transform);
                p_Collision.GetComponent<CharacterHealth>().DoDamage(damage);
            }
        }
    }
}
