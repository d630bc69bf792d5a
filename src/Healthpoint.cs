/*
 * Shows or hides one health icon and plays heal or damage particles only when its state changes.
 * The first Display call in a scene sets the state without particles, so icons don't burst when
 * the healthbar is first drawn.
 */
using UnityEngine;

public class Healthpoint : MonoBehaviour {
    [Tooltip("The part of the healthpoint which indicates if this life is active")]
    public GameObject healthpointPart;

    [Tooltip("Particles that play when the healthpoint gets removed (On taking damage)")]
    public ParticleSystem[] damageParticles;
    [Tooltip("Particles that play when the healthpoint gets displayed (On healing)")]
    public ParticleSystem[] healParticles;

    /// <summary>
    /// Starts false, so a first Display(false) counts as no change.
    /// </summary>
    private bool prevHealthiness;
    public bool Healthy { get; private set; } = true;
    private bool firstUseInScene = true;

    public void Display(bool p_Display) {
        if (p_Display) {
            Heal();
        } else {
            Damage();
        }
        firstUseInScene = false;
    }

    private void Damage() {
        EnableParticle(false);
        TriggerParticles(damageParticles);
    }

    private void Heal() {
        EnableParticle(true);
        TriggerParticles(healParticles);
    }

    private void EnableParticle(bool p_Enable) {
        Healthy = p_Enable;
        healthpointPart.SetActive(p_Enable);
    }

    private void TriggerParticles(ParticleSystem[] p_Particles) {
        // Repeated Display calls with the same value re-set the icon but play no particles.
        if (prevHealthiness == Healthy)
            return;

        prevHealthiness = Healthy;

        if (firstUseInScene) {
            return;
        }

        foreach (var effect in p_Particles) {
            effect.Play();
        }
    }
}
