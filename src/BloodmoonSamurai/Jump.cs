/*
 * Variable-height jump for the player. Use records the start height, sets the initial upward speed
 * and raises the isJumping animator flag. UpdateJump then adds lift each frame from the height
 * climbed since the start. Up to jumpMinHeight the lift is always applied. Beyond that, lift
 * continues only while Jump is held and the height is below jumpMaxHeight. Releasing Jump,
 * falling, reaching the maximum or hitting a ceiling applies a downward reduction and calls Stop.
 * Reset is needed before Use works again.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BloodmoonSamurai
{
	[System.Serializable]
    public class Jump : ISkill
    {
        [SerializeField]
		public bool canJump = true;
		[SerializeField]
		public float jumpSpeed = 10.0f;
        [SerializeField]
		public float jumpMaxHeight = 0.5f;
        [SerializeField]
		public float jumpMinHeight = 0.1f;

        [SerializeField]
        [Tooltip("The speed the jump gets canceled with. A higher value lets the player make little jumps.")]
        public float jumpAbortSpeedReduction = 10.0f;

        [SerializeField]
        [Tooltip("The time the player has to still be able to jump when walking off a edge.")]
        public float ghostjumpTime = 0.05f;

        protected readonly int hashIsJumpingPara = Animator.StringToHash("isJumping");

		public bool CanUse { get => canJump; set => canJump = value; }
        public bool Used { get => used; private set => used = value; }

        private Player monoBehaviour;
        /// <summary>
        /// Height above the start point, recalculated at the top of every UpdateJump.
        /// </summary>
        private float jumpCurrHeight;
        /// <summary>
        /// World y at the start of the jump, set by RefreshMaxJumpHeight.
        /// </summary>
        private float firstHeightY;
        private bool used;

        public void Initialise(Player mono)
        {
            monoBehaviour = mono;
        }

        public void UpdateJump()
        {
            // With a start at y 2.0 and the player at 2.3, the height is 0.3. That is above the
            // default minimum of 0.1 and below the maximum of 0.5, so the held-button branch
            // decides.
            jumpCurrHeight = monoBehaviour.transform.position.y - firstHeightY;

            if(jumpCurrHeight <= jumpMinHeight) 
            {
                // Below the minimum height, lift is added without checking input, so even a tap
                // gives at least this much jump.
                monoBehaviour.AddVerticalMovement(jumpSpeed * Time.deltaTime);
            }
            else
            {
                if(CustomInput.CanControl() && Input.GetButton("Jump") && jumpCurrHeight < jumpMaxHeight)
                {
                    monoBehaviour.AddVerticalMovement(jumpSpeed * Time.deltaTime);
                }
                else if(CustomInput.CanControl() && !Input.GetButton("Jump") && monoBehaviour.moveVector.y > 0.0f)
                {
                    // Sets the height to the maximum so the stop test below also fires this frame;
                    // that test subtracts the reduction again.
                    jumpCurrHeight = jumpMaxHeight;
                    monoBehaviour.AddVerticalMovement(-jumpAbortSpeedReduction * Time.deltaTime);
                }

                // Any of these ends the jump. Input only counts while CustomInput allows control;
                // falling, reaching the maximum and a ceiling end it regardless.
                if((CustomInput.CanControl() && !Input.GetButton("Jump")) || (monoBehaviour.moveVector.y <= 0.0f || jumpCurrHeight >= jumpMaxHeight) || monoBehaviour.char2D.IsCeilinged)
                {
                    monoBehaviour.AddVerticalMovement(-jumpAbortSpeedReduction * Time.deltaTime);
                    // Stop clears only the animator flag; Used stays set until Reset.
                    Stop();
                }
            }
        }

        public float GetJumpCurrentHeight()
        {
            return jumpCurrHeight;
        }

        public void RefreshMaxJumpHeight()
        {
            jumpCurrHeight = 0.0f;
            // The start height is taken from the current position, so the height limits are
            // measured from where the jump began.
            firstHeightY = monoBehaviour.transform.position.y;
        }

		public void Use() 
		{
			if(!canJump || Used) return;

            Used = true;
			// Recorded before the vertical speed is set, so the start point is the position before
			// any lift.
			RefreshMaxJumpHeight();
            monoBehaviour.SetVerticalMovement(jumpSpeed);

            monoBehaviour.entityAC.SetBool(hashIsJumpingPara, true);
		}

        public void Stop()
        {
            monoBehaviour.entityAC.SetBool(hashIsJumpingPara, false);
        }

        public void Reset()
        {
            Used = false;
        }
    }
}
