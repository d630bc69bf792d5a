/*
 * Tracks hit points between 0 and maxHealth and reacts to every change made through the Health
 * setter: a rise plays heal particles, a drop plays damage particles, and reaching 0 calls Die on
 * the object's Entity. Start fills health to maxHealth and instantiates the particle prefabs as
 * children. DoDamage does nothing while invincible and otherwise also plays the Entity's hit and
 * damage sounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BloodmoonSamurai
{
    public class CharacterHealth : MonoBehaviour
    {
        public virtual int Health
        {
            get
            {
                return health;
            }

            protected set
            {
                // Compared before clamping: at 5 of 5, healing 3 still counts as healed, and
                // damage taken at 0 still counts as damage.
                if (health < value)
                {
                    Healed();
                }
                else if (health > value)
                {
                    Damaged();
                }

                health = Mathf.Clamp(value, 0, maxHealth);

                // Runs on every set that ends at 0, so further damage after death calls Die again;
                // needs an Entity on this object.
                if (health == 0)
                {
                    gameObject.GetComponent<Entity>().Die();
                }
            }
        }

        public int maxHealth = 5;

        [Tooltip("Particles that will be triggered upon healing")]
        public GameObject[] healParticles;
        [Tooltip("Particles that will be triggered upon dealing damage")]
        public GameObject[] damageParticles;

        protected int health;
        private bool isInvincible;
        private List<GameObject> instancedHealParticles = new List<GameObject>();
        private List<GameObject> instancedDamageParticles = new List<GameObject>();

        protected virtual void Initialise()
        {
            health = maxHealth;
        }

        private void Start()
        {
            Initialise();
            InstanceParticles();
        }

        public virtual void SetMaxHealth(int p_Amount)
        {
            // At least 1, then health refills and heal particles play.
            maxHealth = Mathf.Max(1, p_Amount);

            HealAll();
        }

        public void DoDamage(int p_Damage)
        {
            if (isInvincible)
            {
                return;
            }

            Health -= p_Damage;

            if (GetComponent<Entity>())
            {
                GetComponent<Entity>().PauseSound();
                GetComponent<Entity>().PlayBaseSound(Entity.BaseSound.hitSound);
                GetComponent<Entity>().PlayBaseSound(Entity.BaseSound.damageSound);
            }
        }

        public void Heal(int p_Amount)
        {
            Health += p_Amount;
        }

        public void HealAll()
        {
            Health = maxHealth;
            // If health was below max, the setter already played heal particles, so they trigger
            // twice.
            TriggerParticles(instancedHealParticles);
        }

        public virtual void SetHealth(int p_NewHealth)
        {
            // Bypasses the setter: no clamping, no particles and no Die at 0.
            health = p_NewHealth;
        }

        private void TriggerParticles(List<GameObject> p_Particles)
        {
            foreach (GameObject particle in p_Particles)
            {
                particle.GetComponent<ParticleSystem>().Play();
            }
        }

        private void InstanceParticles()
        {
            foreach (GameObject particle in healParticles)
            {
                if (healParticles.Length == 0)
                {
                    break;
                }

                // Parented to this object so the effects follow it.
                instancedHealParticles.Add(Instantiate(particle, transform));
            }

            foreach (GameObject particle in damageParticles)
            {
                if (damageParticles.Length == 0)
                {
                    break;
                }

                instancedDamageParticles.Add(Instantiate(particle, transform));
            }
        }

        public void SetInvicibillity(bool p_IsInvicible)
        {
            isInvincible = p_IsInvicible;
        }

        public virtual void Damaged()
        {
            TriggerParticles(instancedDamageParticles);
        }

        public virtual void Healed()
        {
            TriggerParticles(instancedHealParticles);
        }
    }
}
