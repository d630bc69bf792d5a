/*
 * Draws the waypoints as a closed loop of editor gizmo lines, each waypoint joined to the next and
 * the last back to the first.
 */
using UnityEngine;

public class CustomPath : MonoBehaviour {
    public Transform[] waypoints;

    private void OnDrawGizmos() {
        // With fewer than three waypoints, nothing is drawn.
        if (waypoints.Length < 3)
            return;

        for (int i = 0; i < waypoints.Length - 1; i++) {
            Gizmos.DrawLine(waypoints[i].position, waypoints[i+1].position);
        }

        Gizmos.DrawLine(waypoints[waypoints.Length - 1].position, waypoints[0].position);
    }
}
