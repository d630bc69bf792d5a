/*
 * Runs the airborne animator state. Each frame it adds the frame time to airTime, which entry
 * resets to 0. It then updates facing, horizontal and airborne vertical movement and the ground
 * check. When control is allowed, it maps Jump, Stomp, Attack and Dash presses to those abilities'
 * Use calls.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerAirborneSMB : SceneLinkedSMB<Player>
    {
        private float airTime;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            airTime = 0.0f;
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            airTime += Time.deltaTime;

            monoBehaviour.UpdateFacing();
            monoBehaviour.GroundedHorizontalMovement(true);
            monoBehaviour.AirborneVerticalMovement();
            monoBehaviour.CheckForGround();

            // Movement and the ground check keep running while control is blocked; only the button
            // reads are skipped.
            if (!CustomInput.CanControl())
            {
                return;
            }

            // For example, with ghostjumpTime 0.1, a press at airTime 0.08 uses the unused ground
            // jump, while a press at 0.12 goes to airjump.
            if (Input.GetButtonDown("Jump"))
            {
                // Still jumps shortly after walking off an edge, later it is the air jump
                if (airTime <= monoBehaviour.jump.ghostjumpTime && !monoBehaviour.jump.Used)
                {
                    monoBehaviour.jump.Use();
                }
                else
                {
                    monoBehaviour.airjump.Use();
                }
            }
            if (Input.GetButtonDown("Stomp"))
            {
                monoBehaviour.stomp.Use();
            }
            if (Input.GetButtonDown("Attack"))
            {
                monoBehaviour.attack.Use();
            }
            if (Input.GetButtonDown("Dash"))
            {
                monoBehaviour.dash.Use();
            }
        }
    }
}
