/*
 * Mirrors InteractOnPlayerEnter but fires on exit. Each time a Player-tagged collider leaves the
 * trigger, Interact is called on every listed Interactable in order.
 */
using UnityEngine;

    namespace BloodmoonSamurai
    {
        public class InteractOnPlayerExit : MonoBehaviour
        {
            public Interactable[] interactables;

            private void OnTriggerExit2D(Collider2D p_Collider)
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
