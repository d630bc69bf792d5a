/*
 * Marks the linked AirPatrol as knocked back whenever the animator enters this behaviour's state.
 */
using UnityEngine;

namespace BloodmoonSamurai 
{
	public class AirPatrolKnockbackSMB : SceneLinkedSMB<AirPatrol>
	{
		public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnSLStateEnter(animator, stateInfo, layerIndex);

			monoBehaviour.wasKnockbacked = true;
		}
	}
}
