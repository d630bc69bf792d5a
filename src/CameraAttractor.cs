/*
 * On Awake, points the scene's CameraFollow at this object.
 */
using UnityEngine;

public class CameraAttractor : MonoBehaviour
{
    private void Awake()
    {
        FindObjectOfType<CameraFollow>().SetTarget(transform);
    }
}
