/*
 * On Awake, copies this object's sprite texture into the named texture property of its material.
 */
using UnityEngine;

public class AutoTextureApplier : MonoBehaviour {

    public string propertyName;

    void Awake () {
        GetComponent<Renderer>().material.SetTexture(propertyName, GetComponent<SpriteRenderer>().sprite.texture);
	}
}
