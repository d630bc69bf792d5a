/*
 * Keeps gravity acting on the linked Crawler on each update of the knockback state.
 */
using UnityEngine;

namespace BloodmoonSamurai 
{
	public class CrawlerKnockbackSMB : SceneLinkedSMB<Crawler> 
	{
		public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			monoBehaviour.AirborneVerticalMovement();
		}
	}
}
