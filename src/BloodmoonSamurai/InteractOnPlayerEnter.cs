/*
 * When a Player-tagged collider enters, calls Interact on each listed Interactable in array order.
 * This happens on every entry, with no once-only guard.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class InteractOnPlayerEnter : MonoBehaviour
    {
        public Interactable[] interactables;

        private void OnTriggerEnter2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
            {
                foreach (var interactable in interactables)
                {
                    interactable.Interact();
                }
            }
        }
    }
}
