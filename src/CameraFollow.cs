/*
 * Eases the camera toward target every physics step through its Rigidbody2D, switching to the
 * faster outOfRangeFollowSpeed when the 2D distance exceeds maxTargetDistance, and holds z at its
 * starting value.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	[Tooltip("The target the camera will follow.")]
	public Transform target;
	[Tooltip("The speed the camera follows the target with.")]
	public float followSpeed = 1.0f;
	[Tooltip("The speed the camera follows the target with when it is out of the maximum distance to the camera. (New speed to catch up with the player)")]
	public float outOfRangeFollowSpeed = 7.0f;
	[Tooltip("The maximum distance the camera can have to the player")]
	public float maxTargetDistance = 1f;
	private float defaultOffsetZ;

	private void Awake()
	{
		defaultOffsetZ = transform.position.z;
	}

	private void FixedUpdate()
	{
		SmoothCamera();
	}

	private void SmoothCamera()
	{
		// Keeps the catch-up rate at least as fast as the normal rate.
		if (outOfRangeFollowSpeed < followSpeed)
		{
			outOfRangeFollowSpeed = followSpeed;
		}

		if (Vector2.Distance(transform.position, target.position) > maxTargetDistance)
		{
			// Lerp covers speed × fixedDeltaTime of the gap: at 7 with a 0.02 s step, 14% per
			// step.
			GetComponent<Rigidbody2D>().MovePosition(Vector3.Lerp(transform.position, target.position, outOfRangeFollowSpeed * Time.fixedDeltaTime));

			// Restores the starting z, since the Lerp also pulls z toward the target's.
			SetZaxisToDefault();
		}
		else
		{
			GetComponent<Rigidbody2D>().MovePosition(Vector3.Lerp(transform.position, target.position, followSpeed * Time.fixedDeltaTime));

			SetZaxisToDefault();
		}
	}

	private void SetZaxisToDefault()
	{
		Vector3 pos = transform.position;
		pos.z = defaultOffsetZ;
		transform.position = pos;
	}

	public void SetTarget(Transform p_Target)
	{
		target = p_Target;
	}
}
