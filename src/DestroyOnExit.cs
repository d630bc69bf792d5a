/*
 * Destroys any object whose collider leaves this trigger, whatever its tag.
 */
using BloodmoonSamurai;
using UnityEngine;

    public class DestroyOnExit : MonoBehaviour
    {
        private void OnTriggerExit2D(Collider2D p_Collider)
        {
            Destroy(p_Collider.gameObject);
        }
    }
