/*
 * Runs Britney's final phase: each detected health change counts as one hit. After
 * hitsTilPosChange hits she teleports, alternating between two positions, and after hitsTilDeath
 * hits she dies. With the defaults of 5 and 2, hits 2 and 4 teleport and hit 5 kills. A teleport
 * never fires on the killing hit. When entered with no BossElementXY in the scene, the last
 * element is spawned first.
 */
using System.Collections.Generic;
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai
{
    public class BritneyPhase2_2SMB : SceneLinkedSMB<Britney>
    {
        [Tooltip("The amount of hits the boss can take until he dies")]
        public int hitsTilDeath = 5;

        [Tooltip("The amount of hits the boss takes before he switches the postion")]
        public int hitsTilPosChange = 2;

        public Vector3 positions1;
        public Vector3 positions2;

        /// <summary>
        /// Two-entry list whose order is flipped after each teleport, so teleports alternate
        /// between the two positions.
        /// </summary>
        List<Vector3> pos;

        int startingHealth;
        /// <summary>
        /// Hits counted in this phase toward hitsTilDeath; never reset here.
        /// </summary>
        int receivedDamage;
        /// <summary>
        /// Hits since the last teleport; set back to 0 after each teleport.
        /// </summary>
        int posChangeDamage;

        [SerializeField]
        [Tooltip("If the boss entered this phase too quickly, spawn the last element")]
        GameObject lastElement;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (FindObjectOfType<BossElementXY>() == null) 
            {
                // Spawned without a position, so it appears at the prefab's own transform.
                Instantiate(lastElement);
                Debug.Log("ELEMENT SPAWNED");
            }


            monoBehaviour.healthDiffTilChange = 1;
            pos = new List<Vector3>(new Vector3[] { positions1, positions2 });

            // Baseline for the first comparison in OnSLStateUpdate.
            startingHealth = monoBehaviour.gameObject.GetComponent<CharacterHealth>().Health;
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (monoBehaviour.CheckForHealthDiff(startingHealth))
            {
                // One hit is counted per detected change, whatever the amount of damage.
                receivedDamage++;
                posChangeDamage++;
                // The baseline moves to the current health, so the next hit is measured from here.
                startingHealth = monoBehaviour.gameObject.GetComponent<CharacterHealth>().Health;

                if (receivedDamage >= hitsTilDeath)
                {
                    monoBehaviour.Die(true);

                    monoBehaviour.PlayBaseSound(BossElement.BaseSound.deathSound);

                    startingHealth = -100;

                }

                // The receivedDamage check keeps the killing hit from also teleporting.
                if (receivedDamage < hitsTilDeath && posChangeDamage >= hitsTilPosChange)
                {
                    ChangePos();
                    posChangeDamage = 0;
                }
            }
        }




        private void ChangePos()
        {
            // The first teleport goes to positions1, the next to positions2, and so on.
            monoBehaviour.Teleport(pos[0]);
            monoBehaviour.PlaySound(Britney.SoundFile.teleportSound);

            pos.Reverse();
        }
    }
}
