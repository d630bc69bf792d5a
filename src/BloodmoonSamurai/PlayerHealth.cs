/*
 * Loads player health from the save data and mirrors it to the on-screen health bar on every
 * change. After each hit it grants a timed invincibility window. Damaged starts DamageTaken, which
 * turns on invincibility, switches off knockback and flashes the player. Once invincTime elapses
 * it undoes all three, in reverse order.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BloodmoonSamurai
{
    public class PlayerHealth : CharacterHealth
    {
        [Tooltip("How long the player will be invicible upon taking damage")]
        public float invincTime = 2f;
        protected override void Initialise()
        {
            // The saved maximum is read first, so a missing current health falls back to the
            // loaded maximum.
            if (GameSaver.saveData.ContainsKey(Player.CreateKey("MaxHealth")))
            {
                maxHealth = Convert.ToInt32(GameSaver.saveData[Player.CreateKey("MaxHealth")]);
            }
            if (GameSaver.saveData.ContainsKey(Player.CreateKey("CurrentHealth")))
            {
                // Assigning the field skips the Health setter's bar update; the explicit health
                // bar calls below cover it.
                health = Convert.ToInt32(GameSaver.saveData[Player.CreateKey("CurrentHealth")]);
            }
            else
            {
                Health = maxHealth;
            }

            FindObjectOfType<Healthbar>().SetMaxHealthpoints(maxHealth);
            FindObjectOfType<Healthbar>().UpdateHealth(health);
        }

        /// <summary>
        /// Adding 2 to a maximum of 5 sets 7 through SetMaxHealth, which also resizes the bar.
        /// </summary>
        public void AddMaxHealth(int p_AdditionalHealth)
        {
            SetMaxHealth(maxHealth + p_AdditionalHealth);
        }

        public override void SetMaxHealth(int p_Amount)
        {
            base.SetMaxHealth(p_Amount);
            FindObjectOfType<Healthbar>().SetMaxHealthpoints(maxHealth);
        }

        public override void SetHealth(int p_NewHealth)
        {
            base.SetHealth(p_NewHealth);
            FindObjectOfType<Healthbar>().UpdateHealth(p_NewHealth);
        }

        IEnumerator DamageTaken()
        {
            GetComponent<Entity>().PlayBaseSound(Entity.BaseSound.damageSound);
            SetInvicibillity(true);
            GetComponent<Player>().DeactivateKnockback();
            GetComponent<Player>().StartFlashing();
            yield return new WaitForSeconds(invincTime);
            GetComponent<Player>().StopFlashing();
            GetComponent<Player>().ActivateKnockback();
            SetInvicibillity(false);
        }

        public override void Damaged()
        {
            base.Damaged();
            StartCoroutine(DamageTaken());
            FindObjectOfType<HUD>().Hitflash();
        }

        public override int Health
        {
            get
            {
                return base.Health;
            }
            protected set
            {
                // The bar is refreshed from the field after the base setter has run, so it shows
                // the value the base class actually stored.
                base.Health = value;
                FindObjectOfType<Healthbar>().UpdateHealth(health);
            }
        }
    }
}
