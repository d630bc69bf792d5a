/*
 * Plays every listed particle system when any collider enters the trigger, leaves it, or both, as
 * chosen by onEnter and onExit. No tag is checked.
 */
using UnityEngine;

public class TriggerVFX : MonoBehaviour
{
    public ParticleSystem[] particles;
    public bool onEnter;
    public bool onExit;

    private void OnTriggerEnter2D(Collider2D p_Collider)
    {
        if (!onEnter)
            return;

        TriggerParticles();
    }

    private void OnTriggerExit2D(Collider2D p_Collider)
    {
        if (!onExit)
            return;

        TriggerParticles();
    }

    private void TriggerParticles()
    {
        foreach(var particle in particles)
        {
            particle.Play();
        }
    }
}
