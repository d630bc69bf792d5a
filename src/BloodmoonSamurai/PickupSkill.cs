/*
 * A pickup that runs the base pickup logic and then sets CanUse on one of the player's skills to
 * canUse; mySkill picks which skill.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class PickupSkill : Pickup {

        public Skill mySkill;
        public enum Skill {
            Dash, Stomp, Airjump, Jump
        }

        /// <summary>
        /// Setting this to false lets a pickup take a skill away instead of granting it.
        /// </summary>
        [Tooltip("Decide if the player can use this or not when collecting this pickup")]
        public bool canUse = true;

        protected override void PickUp() {
            base.PickUp();
            switch (mySkill) {
                case Skill.Dash:
                    FindObjectOfType<Player>().dash.CanUse = canUse;
                    break;
                case Skill.Stomp:
                    FindObjectOfType<Player>().stomp.CanUse = canUse;
                    break;
                case Skill.Airjump:
                    FindObjectOfType<Player>().airjump.CanUse = canUse;
                    break;
                case Skill.Jump:
                    FindObjectOfType<Player>().jump.CanUse = canUse;
                    break;
                // Reached only for a value outside the four named skills, such as a cast integer,
                // and falls back to enabling jump.
                default:
                    Debug.LogWarning("mySkill has an incorrect value. CanUse is now true for jump.");
                    FindObjectOfType<Player>().jump.CanUse = true;
                    break;
            }
        }
    }
}
