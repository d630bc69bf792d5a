/*
 * Drives a stone that hangs still until Fall is called and then drops at a fixed speed.
 * FixedUpdate moves it only after canMove is set. Triggers are also ignored until then, so a
 * resting stone harms nothing. While falling, touching the player deals damage, applies knockback,
 * spawns a hit effect and breaks the stone. Touching the "Ground" layer only breaks it. Breaking
 * spawns the break effect under the stone's parent and destroys the stone.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class FallingStone : MonoBehaviour
    {
        public float speed = 10f;
        public int damage = 2;
        public float lifetime = 10f;

        public GameObject breakParticle;
        public GameObject hitParticle;
        public GameObject hitbox;

        /// <summary>
        /// Set only by Fall and never cleared, so a falling stone keeps moving until it breaks.
        /// </summary>
        private bool canMove;

        #region Audio
        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip fallSound;
        #endregion Audio

        private void FixedUpdate()
        {
            if (!canMove)
                return;

            Move();
        }

        private void OnTriggerEnter2D(Collider2D p_Collider)
        {
            if (!canMove)
                return;

            if (p_Collider.CompareTag("Player"))
            {
                p_Collider.GetComponent<Player>().ApplyKnockback(transform);
                p_Collider.GetComponent<CharacterHealth>().DoDamage(damage);
                InstantiateObject(hitParticle);
                Break();
            }
            else if (p_Collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                Break();
            }
        }

        private void Move()
        {
            // In FixedUpdate, Time.deltaTime is the fixed step, so a speed of 10 with a 0.02 step
            // moves 0.2 units per physics step.
            GetComponent<Rigidbody2D>().MovePosition(transform.position + Vector3.down * speed * Time.deltaTime);
        }

        private void Break()
        {
            InstantiateObject(breakParticle);
            Destroy(gameObject);
        }

        private void InstantiateObject(GameObject objectToInstantiate)
        {
            // The effect is parented to the stone's parent rather than the stone, so it survives
            // the Destroy in Break.
            GameObject instance = Instantiate(objectToInstantiate, transform.parent);
            instance.transform.position = transform.position;
        }

        public void Fall()
        {
            canMove = true;
            // The hitbox is switched off as the stone starts falling.
            hitbox.SetActive(false);
            PlaySound(Sound.fallSound);
        }

        #region AudioHandling
        public enum Sound
        {
            fallSound
        }

        public virtual void PlaySound(Sound sound)
        {
            audioSource.loop = false;

            switch (sound)
            {
                case Sound.fallSound:
                    audioSource.PlayOneShot(fallSound);
                    break;
            }
        }

        #endregion AudioHandling
    }
}
