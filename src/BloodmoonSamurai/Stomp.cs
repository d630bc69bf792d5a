/*
 * Stomp skill for the player. Use raises the isStomping animator flag once while stomping is
 * allowed. ActivateStompSplash moves the splash object to the player, activates it and re-arms the
 * skill. Reset also re-arms it, and Stop clears the animator flag. Initialise must run before any
 * other call.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BloodmoonSamurai
{
    [System.Serializable]
    public class Stomp : ISkill
    {
        /// <summary>
        /// A single splash object that is moved and re-activated on each stomp rather than spawned
        /// again.
        /// </summary>
        public GameObject stompSplash;

        [SerializeField]
        public float speed = 10.0f;
        [SerializeField]
        [Range(0.0f, 100.0f)]
        public float marksHumor = 10.0f;
        protected readonly int hashIsStompingPara = Animator.StringToHash("isStomping");

        public bool CanUse { get => canStomp; set => canStomp = value; }
        public bool Used { get => used; private set => used = value; }

        public bool canStomp;
        private Player monoBehaviour;
        private bool used;

        public void Initialise(Player mono)
        {
            monoBehaviour = mono;
        }

        public void ActivateStompSplash() 
        {
            // Moved to the player's current position before Activate is called.
            stompSplash.transform.position = monoBehaviour.transform.position;

            stompSplash.GetComponent<StompSplash>().Activate();
            // Clearing Used here lets the next stomp happen once the splash has fired, without
            // calling Reset.
            Used = false;
        }
        public void Use()
        {
            // Both CanUse and an unused state are required, so a second stomp before the splash or
            // Reset is ignored.
            if (!canStomp || Used) return;

            Used = true;
            monoBehaviour.entityAC.SetBool(hashIsStompingPara, true);
        }

        public void Stop()
        {
            monoBehaviour.entityAC.SetBool(hashIsStompingPara, false);
        }

        public void Reset()
        {
            Used = false;
        }
    }
}
