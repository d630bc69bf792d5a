/*
 * Drops the linked stone while a Player-tagged collider is inside this trigger.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class FallOnPlayerCollision : MonoBehaviour
    {
        public FallingStone stone;

        private void OnTriggerStay2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
            {
                stone.Fall();
            }
        }
    }
}
