/*
 * Handles the grounded movement state. Entering it resets both jump and air jump, so both are
 * available again each time this state is entered. Each frame it updates facing, grounded
 * horizontal and vertical movement and the ground check. When control is allowed it turns Jump,
 * Attack and Dash presses into Use calls; Stomp is not read here.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerLocomotionSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.jump.Reset();
            monoBehaviour.airjump.Reset();
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.UpdateFacing();
            monoBehaviour.GroundedHorizontalMovement(true);
            monoBehaviour.GroundedVerticalMovement();
            monoBehaviour.CheckForGround();

            if (!CustomInput.CanControl())
            {
                return;
            }

            if (Input.GetButtonDown("Jump"))
            {
                monoBehaviour.jump.Use();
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
