/*
 * Briefly slows global time for a hit, and ignores new requests while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hitlag : MonoBehaviour {

    /// <summary>
    /// The flag is static, so the guard is shared by every Hitlag component.
    /// </summary>
    private static bool lagging = false;

    public void Pause(float p_HitlagTime = 0.05f, float p_LagScale = 0.01f) {
        if (lagging) 
            return;

        lagging = true;
        StartCoroutine(Lag(p_HitlagTime, p_LagScale));
    }

    private IEnumerator Lag(float p_Time, float p_Scale) {
        Time.timeScale = p_Scale;
        // Waits in real time, because scaled time is slowed during the lag.
        yield return new WaitForSecondsRealtime(p_Time);
        Time.timeScale = 1f;
        lagging = false;
    }
}
