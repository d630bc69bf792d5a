using System.Collections.Generic;
using UnityEngine;

namespace BloodmoonSamurai
{
    /// <summary>
    /// The player's sword hitbox: a child of the player with a trigger collider, tagged "PlayerAttack"
    /// </summary>
    public class BaseAttack : MonoBehaviour
    {
        public enum Direction
        {
            up, down, left, right
        }

        private int damage;
        private List<Collider2D> hitColliders = new List<Collider2D>();

        public void Attack(int p_Damage, Direction p_Direction, float p_Offset)
        {
            damage = p_Damage;
            hitColliders.Clear();

            switch (p_Direction)
            {
                case Direction.up: transform.localPosition = Vector2.up * p_Offset; break;
                case Direction.down: transform.localPosition = Vector2.down * p_Offset; break;
                case Direction.left: transform.localPosition = Vector2.left * p_Offset; break;
                case Direction.right: transform.localPosition = Vector2.right * p_Offset; break;
            }

            gameObject.SetActive(true);
        }

        public void CancelAttack()
        {
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D p_Collider)
        {
            if (hitColliders.Contains(p_Collider))
                return;

            hitColliders.Add(p_Collider);

            CharacterHealth health = p_Collider.GetComponent<CharacterHealth>();
            if (health != null && health.GetComponent<Player>() == null)
            {
                health.DoDamage(damage);

                if (p_Collider.GetComponent<Entity>())
                {
                    p_Collider.GetComponent<Entity>().ApplyKnockback(transform.parent);
                }
            }

            if (p_Collider.GetComponent<Lever>())
            {
                p_Collider.GetComponent<Lever>().Switch();
            }
        }
    }
}
