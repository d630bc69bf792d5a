/*
 * Walks a grounded crawler back and forth: it plays or pauses the walk sound, updates facing,
 * ground contact and movement, and turns around at obstacles or edges.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class CrawlerLocomotionSMB : SceneLinkedSMB<Crawler>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Clears vertical speed carried over from being airborne when the crawler lands.
            monoBehaviour.SetVerticalMovement(0.0f);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Starts the walk sound only while x movement is nonzero and nothing is playing, so it
            // is not restarted each frame.
            if (!Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && !monoBehaviour.IsSoundPlaying())
            {
                monoBehaviour.PlayBaseSound(Crawler.BaseSound.walkSound);
            }
            else if (Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && monoBehaviour.IsSoundPlaying())
            {
                monoBehaviour.PauseSound();
            }

            monoBehaviour.UpdateFacing();

            // Ground is checked before moving, so both movement steps use this frame's ground
            // state.
            monoBehaviour.CheckForGround();
            monoBehaviour.GroundedHorizontalMovement();
            monoBehaviour.GroundedVerticalMovement();

            // Turns on a blocking obstacle or when there is no ground ahead, which keeps the
            // crawler from walking off ledges.
            if(monoBehaviour.CheckForObstacle() || !monoBehaviour.CheckForFrontGround())
            {
                monoBehaviour.ChangeDirection();
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
