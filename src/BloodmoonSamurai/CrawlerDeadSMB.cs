/*
 * Plays a crawler's hit and death sounds on entering the death state, keeps it motionless while
 * the state runs, and deactivates the object when the state is left.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class CrawlerDeadSMB : SceneLinkedSMB<Crawler>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Pausing first stops a running walk sound from continuing under the death sounds.
            monoBehaviour.PauseSound();
            monoBehaviour.PlayBaseSound(Crawler.BaseSound.hitSound);
            monoBehaviour.PlayBaseSound(Crawler.BaseSound.deathSound);

        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.SetVerticalMovement(0.0f);
            // Both axes are cleared every frame so nothing else can move the dead crawler.
            monoBehaviour.SetHorizontalMovement(0.0f);
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Deactivates instead of destroying, so the object remains in the scene.
            monoBehaviour.gameObject.SetActive(false);
        }
    }
}
