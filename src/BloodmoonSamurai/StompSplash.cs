using UnityEngine;

namespace BloodmoonSamurai
{
    /// <summary>
    /// The splash the stomp leaves where the player lands
    /// </summary>
    public class StompSplash : MonoBehaviour
    {
        public void Activate()
        {
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
            {
                particle.Play();
            }
        }
    }
}
