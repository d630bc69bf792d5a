/*
 * Rotates the object every frame, with the applied step scaled by Time.deltaTime.
 */
using UnityEngine;

public class RotateAxis : MonoBehaviour
{
    public Vector3 speed;

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
