/*
 * Boss piece that moves by moveVector each physics step and ignores knockback. When its trigger
 * touches another object tagged BossElement, it targets that object and fires the animator's
 * MoveToTarget trigger. MoveToTarget steers toward the target at moveTowardsSpeed and, once within
 * collisionRange, spawns the bossElementXY prefab at its own position and destroys itself.
 */
using UnityEngine;

namespace BloodmoonSamurai 
{
	[RequireComponent(typeof(Character2D))]
	public class BossElement : Entity
	{
		[Header("Other")]
        public GameObject bossElementXY;
		public float moveTowardsSpeed = 4.0f;
		public float collisionRange = 1.0f;
		
		private Transform target;
		
		protected readonly int hashMoveToTargetPara = Animator.StringToHash("MoveToTarget");

		private void Awake()
		{
			char2D = GetComponent<Character2D>();
		}

		private void Start()
		{
			SceneLinkedSMB<BossElement>.Initialise(entityAC, this);
		}
	
		private void FixedUpdate()
		{
			// Character2D sums these requests and applies them in its own FixedUpdate.
			char2D.Move(moveVector * Time.deltaTime);
		}

		public override void ApplyKnockback(Transform p_ApplierTransform)
		{
		}

		public override void ApplyKnockback(Transform p_ApplierTransform, float p_Amplifier)
		{
		}

		public void SetTarget(Transform p_NewTarget)
		{
			target = p_NewTarget;
		}

		public void MoveToTarget()
		{
			Vector3 direction = (target.position - transform.position).normalized;
			
			SetHorizontalMovement(direction.x * moveTowardsSpeed);
			SetVerticalMovement(direction.y * moveTowardsSpeed);

			// If both touching elements reach this, each instantiates bossElementXY;
			// BossElementXY's Awake keeps only the first.
			if (Vector3.Distance(target.position, transform.position) < collisionRange)
			{
				Collide();
			}
		}

		private void OnTriggerEnter2D(Collider2D p_Collider)
		{
			if (p_Collider.CompareTag("BossElement"))
			{
				SetTarget(p_Collider.transform);

				entityAC.SetTrigger(hashMoveToTargetPara);
			}
		}

		private void Collide()
		{
            Instantiate(bossElementXY, transform.position, Quaternion.identity);

			Disappear();
		}

		public void Disappear()
		{
			Destroy(gameObject);
		}
	}
}
