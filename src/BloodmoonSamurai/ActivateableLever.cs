/*
 * Implements a one-way lever that fires its targets once and can remember that across reloads.
 * Switch plays the base click and sets the flag. If saveInteraction is set it stores the flag,
 * then calls Interact on the single interactable object and on each array entry, and plays the
 * "SwitchOn" animation. Start restores only the lever's own flag and animation. The targets are
 * not re-invoked on load and must restore their own state.
 */
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai
{
    public class ActivateableLever : Lever
    {
        /// <summary>
        /// Must carry an Interactable component; it is called before the array entries.
        /// </summary>
        public GameObject interactable;
        public Interactable[] interactables;
        private bool switched;
        [Tooltip("Should the interaction with this Lever be saved?")]
        public bool saveInteraction = true;

        private void Start()
        {
            ApplySavedData();
        }

        public override void Switch()
        {
            // Once switched, further calls do nothing, including the click sound.
            if (switched)
                return;

            base.Switch();

            switched = true;

            if (saveInteraction)
            {
                GameSaver.saveData[CreateObjectKey()] = switched.ToString();
            }

            interactable.GetComponent<Interactable>().Interact();

            foreach (var interactable in interactables)
            {
                interactable.Interact();
            }

            TriggerAnimation();
        }

        private void TriggerAnimation()
        {
            GetComponent<Animator>().SetTrigger("SwitchOn");
        }

        private string CreateObjectKey()
        {
            return Room.CreateKey("Lever_" + name);
        }

        private void ApplySavedData()
        {
            string key = CreateObjectKey();

            if (GameSaver.saveData.ContainsKey(key))
            {
                switched = System.Convert.ToBoolean(GameSaver.saveData[key]);

                if (switched)
                {
                    // Only the animation is replayed on load, so the lever appears switched
                    // without firing its targets again.
                    TriggerAnimation();
                }
            }
        }
    }
}
