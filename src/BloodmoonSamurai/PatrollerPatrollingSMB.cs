using UnityEngine;

namespace BloodmoonSamurai
{
    public class PatrollerPatrollingSMB : SceneLinkedSMB<Patroller>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.SetVerticalMovement(0.0f);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && !monoBehaviour.IsSoundPlaying())
            {
                monoBehaviour.PlayBaseSound(Patroller.BaseSound.walkSound);
            }
            else if (Mathf.Approximately(monoBehaviour.moveVector.x, 0.0f) && monoBehaviour.IsSoundPlaying())
            {
                monoBehaviour.PauseSound();
            }

            monoBehaviour.UpdateFacing();

            monoBehaviour.CheckForGround();
            monoBehaviour.GroundedHorizontalMovement();
            monoBehaviour.GroundedVerticalMovement();

            if (monoBehaviour.CheckForObstacles() || !monoBehaviour.CheckForFrontGround())
            {
                monoBehaviour.ChangeDirection();
            }

            Player player = FindObjectOfType<Player>();
            if (player != null && player.GetComponent<CharacterHealth>().Health > 0 && monoBehaviour.IsTargetInSearchRange(player.transform))
            {
                monoBehaviour.LookAtTarget(player.transform);
                monoBehaviour.UpdateFacing();
                monoBehaviour.dash.Use();
            }
        }
    }
}
