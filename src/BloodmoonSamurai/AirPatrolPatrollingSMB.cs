/*
 * Runs the air patrol's patrol behaviour each frame: the walk sound plays only while it moves
 * horizontally, facing and patrol movement are updated, and it switches to hunting once a living
 * player is in range.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class AirPatrolPatrollingSMB : SceneLinkedSMB<AirPatrol>
    {
        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Starts the walk sound only when none is playing, so it is not restarted every frame;
            // a nonzero x counts as moving.
            if (!Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && !monoBehaviour.IsSoundPlaying())
            {
                monoBehaviour.PlayBaseSound(AirPatrol.BaseSound.walkSound);
            }
            else if (Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && monoBehaviour.IsSoundPlaying())
            {
                // Pauses once horizontal movement is approximately zero. If neither branch
                // matches, the sound is left as it is.
                monoBehaviour.PauseSound();
            }

            monoBehaviour.UpdateFacing();
            monoBehaviour.Patrol();

            // Checked after Patrol so the range test uses this frame's position.
            if (monoBehaviour.CheckPlayerInRange() && monoBehaviour.IsPlayerAlive())
            {
                monoBehaviour.HuntPlayer();
            }

            
        }

    }
}
