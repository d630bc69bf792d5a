/*
 * Spawns each attack prefab in order as a child of the orb, with fixed waits before, between and
 * after, then destroys the orb. With 3 attacks and all times at 1, the orb lasts 5 seconds: 1
 * before, then 1 after each attack, including the last, then 1 at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossOrb : MonoBehaviour
{
    [SerializeField]
    public GameObject[] attacks;
    public float timeBeforeStart = 1f;
    public float timeBetweenWaves = 1f;
    public float timeBeforeEnd = 1f;

    private void Start()
    {
        StartCoroutine(StartWaves());
    }

    public IEnumerator StartWaves()
    {
        yield return new WaitForSeconds(timeBeforeStart);

        foreach (GameObject attack in attacks)
        {
            // Parented to the orb, so spawned attacks are destroyed along with it at the end.
            Instantiate(attack, transform);

            yield return new WaitForSeconds(timeBetweenWaves);
        }

        yield return new WaitForSeconds(timeBeforeEnd);

        // Destroying the orb also destroys its children, the spawned attacks.
        Destroy(this.gameObject);
    }
}
