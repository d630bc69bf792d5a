/*
 * A stationary enemy that shoots projectiles while the player is within aggroRange. Update counts
 * down a cooldown of 1 / fireRate seconds. When the cooldown has expired and the enemy is alive
 * and in range, it aims the spawn transform at the player and instantiates a projectile. The
 * InAggroRange getter plays the aggro sound once each time the player enters range, using
 * leftAggroRange to remember the previous state.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class StaticShooting : Enemy
    {
        public enum Sound
        {
            aggroSound,
            shootSound
        };

        [Header("Other")]
        public GameObject projectile;
        public Transform projectileSpawn;
        [Range(0f,360f)]
        public float aggroAngle = 180;
        public float aggroRange = 10;
        public float fireRate = 1;

        /// <summary>
        /// Seconds until the next shot. It keeps falling below zero while the player is out of
        /// range, so a shot fires as soon as the player enters.
        /// </summary>
        private float cooldown;
        private bool inAggroRange;
        /// <summary>
        /// Starting at true lets the aggro sound play on the first entry into range.
        /// </summary>
        private bool leftAggroRange = true;

        [Header("Audio")]
        [SerializeField]
        AudioSource audioSource;
        public AudioClip aggroSound;
        public AudioClip shootSound;

        protected override void Initialise()
        {
            base.Initialise();

            SceneLinkedSMB<StaticShooting>.Initialise(entityAC, this);

            // Initialise values
            cooldown = 1 / fireRate;
        }

        void OnDrawGizmos()
        {
        }

        protected override void CustomFixedUpdate()
        {

        }

        void Update()
        {
            cooldown -= Time.deltaTime;

            // If player is in aggro range: shoot
            if (InAggroRange && IsAlive() && cooldown <= 0)
            {
                ShootProjectile();
                cooldown = 1 / fireRate;
            }
        }

        bool IsAlive()
        {
            return GetComponent<CharacterHealth>().Health > 0;
        }

        public bool InAggroRange
        {
            get
            {
                Vector3 target = FindObjectOfType<Player>().transform.position;
                if (Vector3.Distance(transform.position, target) < aggroRange)
                {
                    if (leftAggroRange)
                        PlaySound(Sound.aggroSound);
                    leftAggroRange = false;
                    return true;
                }
                else
                {
                    leftAggroRange = true;
                    return false;
                }

            }
        }

        void ShootProjectile()
        {
            projectileSpawn.transform.LookAt(FindObjectOfType<Player>().transform, Vector2.up);
            projectileSpawn.transform.Rotate(new Vector3(projectileSpawn.rotation.x, -90, 0));
            // The projectile copies the spawn transform's position and rotation at this moment.
            Instantiate(projectile, projectileSpawn.position, projectileSpawn.rotation);
            PlaySound(Sound.shootSound);
        }

        public virtual void PlaySound(Sound sound)
        {
            if (isMuted)
            {
                return;
            }

            audioSource.loop = false;

            switch (sound)
            {
                case Sound.aggroSound:
                    audioSource.PlayOneShot(aggroSound);
                    break;

                case Sound.shootSound:
                    audioSource.PlayOneShot(shootSound);
                    break;
            }
        }
    }
}
