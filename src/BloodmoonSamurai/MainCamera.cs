/*
 * Moves the camera instantly to a point, either at depth -teleportDistanceZ or keeping its current
 * z.
 */
using UnityEngine;

namespace BloodmoonSamurai 
{
	public class MainCamera : MonoBehaviour
	{
		[Range(0f, 100f)] [Tooltip("The distance on the z axis the camera will have when teleporting to a position")]
		public float teleportDistanceZ = 4f;

		public void Teleport(Vector3 p_NewPos, bool useDistanceOnAxisZ = true)
		{
			if (useDistanceOnAxisZ)
			{
				p_NewPos.z = -teleportDistanceZ;
			}
			else
			{	
				p_NewPos.z = transform.position.z;
			}

			transform.position = p_NewPos;
		}
	}
}
