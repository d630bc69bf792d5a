/*
 * Airjump lets the player jump once more in mid-air until Reset clears the used flag. Use
 * refreshes the jump skill's maximum height and raises an animator flag. UpdateAirjump then drives
 * the climb each frame through the shared jump logic, and Stop lowers the flag again.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    [System.Serializable]
    public class Airjump : ISkill
    {
        public bool canAirjump;

        protected readonly int hashIsAirjumpingPara = Animator.StringToHash("isAirjumping");
        private Player monoBehaviour;
        private bool used;

        public void Initialise(Player mono)
        {
            monoBehaviour = mono;
        }

        public void UpdateAirjump()
        {
            monoBehaviour.jump.UpdateJump();
            // Decreases speed like in jump
            if ((CustomInput.CanControl() && (!Input.GetButton("Jump"))) || ((monoBehaviour.moveVector.y <= 0) || (monoBehaviour.jump.GetJumpCurrentHeight() >= monoBehaviour.jump.jumpMaxHeight) || (monoBehaviour.char2D.IsCeilinged)))
            {
                // The climb ends when control is held but the button is released, upward speed is
                // gone, the maximum height is reached or the head touches a ceiling. Whichever of
                // these happens, a one-frame downward push cuts the rise short before the animator
                // flag is cleared.
                monoBehaviour.AddVerticalMovement(-monoBehaviour.jump.jumpAbortSpeedReduction * Time.deltaTime);
                Stop();
            }
        }

        public void Use()
        {
            // Used stays true after one airjump until Reset is called, so a second press in the
            // air is ignored.
            if (!canAirjump || Used)
            {
                return;
            }

            Used = true;
            monoBehaviour.jump.RefreshMaxJumpHeight();
            monoBehaviour.entityAC.SetBool(hashIsAirjumpingPara, true);
        }

        public void Stop()
        {
            monoBehaviour.entityAC.SetBool(hashIsAirjumpingPara, false);
        }

        public void Reset()
        {
            Used = false;
        }

        public bool CanUse { get { return canAirjump; } set { canAirjump = value; } }
        public bool Used { get { return used; } private set { used = value; } }
    }
}
