/*
 * Points this object's Canvas at the camera on the MainCamera object and puts the canvas on the UI
 * sorting layer.
 */
using UnityEngine;
using BloodmoonSamurai;

public class SetRenderCamera : MonoBehaviour {

    void Awake () {
        GetComponent<Canvas>().worldCamera = FindObjectOfType<MainCamera>().GetComponent<Camera>();
        GetComponent<Canvas>().sortingLayerName = "UI";
    }

    private void Start() {
        // Start repeats the assignment if the canvas still has no camera.
        if (GetComponent<Canvas>().worldCamera == null) {
            GetComponent<Canvas>().worldCamera = FindObjectOfType<MainCamera>().GetComponent<Camera>();
            GetComponent<Canvas>().sortingLayerName = "UI";
        }
    }
}
