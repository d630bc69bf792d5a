/*
 * On entering its animator state, moves the linked Britney to a fixed world position and plays her
 * teleport sound.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class TeleportOnEnterSMB : SceneLinkedSMB<Britney> {
        public Vector3 newPos;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller) {
            monoBehaviour.Teleport(newPos);
            monoBehaviour.PlaySound(Britney.SoundFile.teleportSound);
        }
    }
}
