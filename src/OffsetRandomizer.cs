/*
 * Gives this renderer's own material a random vector for propertyName, with x and y each drawn
 * from range.
 */
using UnityEngine;

public class OffsetRandomizer : MonoBehaviour {

    public Vector2 range = new Vector2(0, 1);
    public string propertyName = "NoiseOffset";

    void Start () {
        GetComponent<Renderer>().material.SetVector(propertyName, new Vector4(Random.Range(range.x, range.y), Random.Range(range.x, range.y)));
	}
}
