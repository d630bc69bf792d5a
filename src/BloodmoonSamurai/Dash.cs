/*
 * Dash skill for an Entity: Use sets the animator's isDashing flag once, and only when dashing is
 * allowed and not already used. Stop clears the flag, and Reset re-arms the skill. Initialise must
 * run first, because Use and Stop go through the stored entity's animator.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BloodmoonSamurai
{
    [System.Serializable]
    public class Dash : ISkill
	{
		[SerializeField]
		public float dashSpeed = 20.0f;
		[SerializeField]
		public float dashDuration = 1.0f;
		protected readonly int hashIsDashingPara = Animator.StringToHash("isDashing");
        [SerializeField]
        public float dashCooldown = 0.5f; //adds to the dashDuration so that the dash can time out plus have a cooldown
		

		/// <summary>
		/// CanUse reads and writes canDash directly.
		/// </summary>
		public bool CanUse { get => canDash; set => canDash = value; }
        public bool Used { get => used; private set => used = value; }

        public bool canDash;
		/// <summary>
		/// Set only in Initialise; Use and Stop rely on it.
		/// </summary>
		private Entity monoBehaviour;
        private bool used;

        public void Initialise(Entity mono)
        {
            monoBehaviour = mono;
        }

		public void Use() 
		{
			// Blocks repeat dashes until Reset clears Used; Stop alone does not re-arm.
			if(!canDash || Used) return;

            Used = true;
			monoBehaviour.entityAC.SetBool(hashIsDashingPara, true);
        }

        public void Stop()
        {
            monoBehaviour.entityAC.SetBool(hashIsDashingPara, false);
        }

        public void Reset()
        {
            Used = false;
        }
    }
}
