/*
 * Implements a lever that fires its targets once and then locks until CanSwitch clears the flag.
 * Nothing is stored in save data, so it always starts unlocked after a reload.
 */
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai
{
    public class ReactivateableLever : Lever
    {
        public Interactable[] interactables;
        private bool switched;

        public override void Switch()
        {
            if (switched)
                return;

            base.Switch();

            switched = true;

            foreach (var interactable in interactables)
            {
                interactable.Interact();
            }

            TriggerAnimation();
        }

        /// <summary>
        /// Clearing the flag re-arms the lever; the "SwitchOn" animation is not reversed here.
        /// </summary>
        public void CanSwitch()
        {
            switched = false;
        }

        private void TriggerAnimation()
        {
            GetComponent<Animator>().SetTrigger("SwitchOn");
        }

        private string CreateObjectKey()
        {
            return Room.CreateKey("Lever_" + name);
        }
    }
}
