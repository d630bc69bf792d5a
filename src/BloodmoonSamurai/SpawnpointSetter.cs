using UnityEngine;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class SpawnpointSetter : MonoBehaviour
    {
        void OnDrawGizmos()
        {
            // Outlines the spawnpoint
            Gizmos.DrawWireCube(transform.position, transform.localScale);

            // Sets the box collider so when there isn't the ğ¿ğ‘œğ‘ğ‘˜ğ· checkbox checked, it always has the correct size
            GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
        }

        void OnTriggerStay2D(Collider2D p_Collider)
        {
            if(p_Collider.CompareTag("Player"))
            p_Collider.GetComponent<PlayerSpawner>().SetNewSpawnpoint();
        }
    }
}
