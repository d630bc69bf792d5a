/*
 * Merged boss piece kept to a single live instance: Awake destroys any copy spawned while an
 * earlier one still exists. It moves by moveVector each physics step, ignores knockback, and Die
 * just destroys it.
 */
using UnityEngine;

namespace BloodmoonSamurai 
{
	[RequireComponent(typeof(Character2D))]
	public class BossElementXY : Entity
	{
		private static BossElementXY instanced;
		protected readonly int hashMoveToTargetPara = Animator.StringToHash("MoveToTarget");

		private void Awake()
		{
			char2D = GetComponent<Character2D>();

			DeleteIfInstanced();
		}

		private void DeleteIfInstanced()
		{ 
			// Unity's == treats a destroyed object as null, so a new copy can live once the
			// previous one is gone.
			if (instanced != null)
			{
				 Destroy(gameObject);
			}
			else
			{
				instanced = this;
			}
		}

		private void Start()
		{
			SceneLinkedSMB<BossElementXY>.Initialise(entityAC, this);
		}
	
		private void FixedUpdate()
		{
			char2D.Move(moveVector * Time.deltaTime);
		}

		public override void ApplyKnockback(Transform p_ApplierTransform)
		{
		}

		public override void ApplyKnockback(Transform p_ApplierTransform, float p_Amplifier)
		{
		}

		public override void Die(bool useHitlag = true)
		{
			Destroy(gameObject);
		}
	}
}
