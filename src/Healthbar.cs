/*
 * Keeps one healthpoint icon per point of maximum health as children of this object, and shows the
 * first N icons as healthy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Healthbar : MonoBehaviour {

    public GameObject healthpoint;
    private List<GameObject> healthpoints = new List<GameObject>();

    public void SetMaxHealthpoints(int p_Amount) {
        if (p_Amount > healthpoints.Count) {
            for (int i = healthpoints.Count; i < p_Amount; i++) {
                GameObject newHealthpoint = Instantiate(healthpoint);
                healthpoints.Add(newHealthpoint);
                newHealthpoint.transform.SetParent(transform);
                // Each new icon takes the Z of the first icon, so all icons share one depth.
                newHealthpoint.transform.position = new Vector3(newHealthpoint.transform.position.x, newHealthpoint.transform.position.y, healthpoints[0].transform.position.z);
            }
        } else {
            for (int i = p_Amount; i < healthpoints.Count; i++)
                Destroy(healthpoints[i]);
            // Shrinking destroys the surplus icons from the end, so going from 5 to 3 removes
            // indices 3 and 4.
            healthpoints.RemoveRange(p_Amount, healthpoints.Count - p_Amount);
        }
    }

    public void UpdateHealth(int p_CurrentHealth) {
        int index = 0;
        foreach (GameObject lifeGO in healthpoints) {
            // Icons below the current health are filled, so with 2 of 4 health, icons 0 and 1 are
            // healthy.
            lifeGO.GetComponent<Healthpoint>().Display(index < p_CurrentHealth);
            index++;
        }
    }
}
