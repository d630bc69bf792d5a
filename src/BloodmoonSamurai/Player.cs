/// <summary>
/// Basic configuration to describe the Player's movement
/// </summary>
using UnityEngine;
using System;
using System.Collections;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class Player : Entity
    {
        /// <summary>
        /// Combo stages whose integer values 0 to 2 are written to the animator as floats and cast
        /// back in GetCurrentAttackAnim.
        /// </summary>
        public enum AttackAnim
        {
            One, Two, Three
        };

        /// <summary>
        /// Selects which clip PlaySound plays; attackSound picks one of three clips at random.
        /// </summary>
        public enum SoundFile
        {
            jumpSound,
            airJumpSound,
            dashSound,
            stompSound,
            attackSound
        };

        /// <summary>
        /// Each skill receives this player in InitialiseSkills and reads its movement vector,
        /// animator and collision state through it.
        /// </summary>
        [Header("Skills")]
        public Jump jump;
        public Airjump airjump;
        public Dash dash;
        public Stomp stomp;
        public Attack attack;

        [Header("Audio")]
        public AudioSource playerAudioSource;
        public AudioClip jumpSound;
        public AudioClip doubleJumpSound;
        public AudioClip dashSound;
        public AudioClip stompSound;

        /// <summary>
        /// Combo stage tracked in code. NextAttackAnim advances it and ResetAttackComboAnim puts it
        /// back to One.
        /// </summary>
        [HideInInspector]
        public AttackAnim currAnim;
        protected readonly int hashCurrAttackAnimPara = Animator.StringToHash("currAttackAnim");

        public AudioClip attackSound1;
        public AudioClip attackSound2;
        public AudioClip attackSound3;

        [Header("Other")] 
        [Tooltip("The frequence the player flashes when he is invicibleasddasdas")]
        public float flashFrequence = 0.2f;

        /// <summary>
        /// Handle of the pending combo reset, kept so that GetCurrentAttackAnim can stop it.
        /// </summary>
        private Coroutine resetAttackCoroutine;
        /// <summary>
        /// Handle of the running flash loop, which StopFlashing ends.
        /// </summary>
        private Coroutine flashingCoroutine;

        /// <summary>
        /// Static, so it survives a scene load. SpawnAtCheckpoint sets it, and ApplyStats clears it
        /// after placing the player at the saved checkpoint.
        /// </summary>
        public static bool isLoadingFromMenu;

        /// <summary>
        /// Only assigns the player-specific collision component; skills and saved stats are set up
        /// later in Start.
        /// </summary>
        protected override void Initialise()
        {
            char2D = GetComponent<PlayerCharacter2D>();
        }

        void Start()
        {
            SceneLinkedSMB<Player>.Initialise(entityAC, this);

            InitialiseSkills();

            // This must come after InitialiseSkills. Attack.Initialise sets the bonus to zero, so
            // applying saved stats first would wipe the loaded damage bonus.
            ApplyStats();
        }

        void InitialiseSkills()
        {
            jump.Initialise(this);
            airjump.Initialise(this);
            dash.Initialise(this);
            stomp.Initialise(this);
            attack.Initialise(this);
        }

        void FixedUpdate()
        {
            // DEBUG ONLY
            if(Application.isEditor && Input.GetKey(KeyCode.F2))
            {
                GameSaver.DeleteSavegame();
            }

            UpdateKnockback();
            
            // moveVector is in units per second, so it is scaled by the physics step into this
            // tick's displacement.
            char2D.Move(moveVector * Time.deltaTime);

            // The animator receives signed velocities, so moving left sends negative horizontal
            // values.
            entityAC.SetFloat(hashHorizontalSpeedPara, moveVector.x);
            entityAC.SetFloat(hashVerticalSpeedPara, moveVector.y);
        }

        public void AddHorizontalMovement(float p_HorizontalIncrement)
        {
            moveVector.x += p_HorizontalIncrement;
        }

        /// <summary>
        /// With input allowed, the target speed is the axis sign times maxSpeed times the scale.
        /// For example, maxSpeed 8, scale 0.5 and axis -1 give -4. With input off the target is
        /// zero. The rate depends only on the raw axis: deceleration when it reads zero,
        /// acceleration otherwise, even when input is being ignored.
        /// </summary>
        public override void GroundedHorizontalMovement(bool p_UseInput, float p_SpeedScale = 1f)
        {
            if (p_UseInput)
            {
                p_UseInput = CustomInput.CanControl();
            }

            float sign = Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0 ? Mathf.Sign(Input.GetAxisRaw("Horizontal")) : 0;
            float desiredSpeed = p_UseInput ? sign * maxSpeed * p_SpeedScale : 0.0f;

            float appliedAcceleration = Mathf.Approximately(Input.GetAxisRaw("Horizontal"), 0) ? deceleration : acceleration;

            // MoveTowards never overshoots. With speed 0, target 8, acceleration 40 and a 0.02 s
            // step, speed reaches 0.8 this frame.
            SetHorizontalMovement(Mathf.MoveTowards(moveVector.x, desiredSpeed, appliedAcceleration * Time.deltaTime));
        }

        public void StartFlashing()
        {
            flashingCoroutine = StartCoroutine(UpdateFlash());
        }

        /// <summary>
        /// Loops until StopFlashing, showing the sprite fully transparent and then opaque for half
        /// the period each. A period of 0.2 gives five blinks a second.
        /// </summary>
        IEnumerator UpdateFlash()
        {
            while (true)
            {
                spriteRenderer.color = new Color(1, 1, 1, 0);
                yield return new WaitForSeconds(flashFrequence / 2);
                spriteRenderer.color = new Color(1, 1, 1, 1);
                yield return new WaitForSeconds(flashFrequence / 2);
            }
        }

        public void StopFlashing()
        {
            StopCoroutine(flashingCoroutine);
            // Stopping mid-cycle can leave the sprite transparent, so full opacity is restored.
            spriteRenderer.color = new Color(1, 1, 1, 1);
        }

        public override void Spawn()
        {
            entityAC.SetTrigger(hashSpawnPara);
            GetComponent<PlayerSpawner>().Spawn();
        }

        /// <summary>
        /// Every value is stored as a string under a CreateKey key; ApplyStats and PlayerHealth
        /// parse them back with Convert.
        /// </summary>
        public void SaveStats()
        {
            GameSaver.saveData[CreateKey("Airjump")] = airjump.CanUse.ToString();
            GameSaver.saveData[CreateKey("Dash")] = dash.CanUse.ToString();
            GameSaver.saveData[CreateKey("Stomp")] = stomp.CanUse.ToString();
            GameSaver.saveData[CreateKey("AdditionalDamage")] = attack.AdditionalDamage.ToString();
            // Stored as true when the facing value is negative, meaning the player faces left.
            GameSaver.saveData[CreateKey("FaceLeft")] = (GetFacing() < 0).ToString();
            GameSaver.saveData[CreateKey("MaxHealth")] = GetComponent<PlayerHealth>().maxHealth.ToString();
            GameSaver.saveData[CreateKey("CurrentHealth")] = GetComponent<PlayerHealth>().Health.ToString();
            Vector3 checkpointPos = GetComponent<PlayerSpawner>().GetCheckpointPos();
            GameSaver.saveData[CreateKey("CheckpointPosX")] = checkpointPos.x.ToString();
            GameSaver.saveData[CreateKey("CheckpointPosY")] = checkpointPos.y.ToString();
            GameSaver.saveData[CreateKey("CheckpointScene")] = GetComponent<PlayerSpawner>().GetCheckpointScene();
        }

        /// <summary>
        /// Every key is optional, and a missing key leaves the current value untouched. The damage
        /// bonus is added rather than set, which relies on Attack.Initialise having reset it to
        /// zero.
        /// </summary>
        public void ApplyStats()
        {
            if (GameSaver.saveData.ContainsKey(CreateKey("Airjump")))
            {
                airjump.CanUse = Convert.ToBoolean(GameSaver.saveData[CreateKey("Airjump")]);
            }
            if (GameSaver.saveData.ContainsKey(CreateKey("Dash")))
            {
                dash.CanUse = Convert.ToBoolean(GameSaver.saveData[CreateKey("Dash")]);
            }
            if (GameSaver.saveData.ContainsKey(CreateKey("Stomp")))
            {
                stomp.CanUse = Convert.ToBoolean(GameSaver.saveData[CreateKey("Stomp")]);
            }
            if (GameSaver.saveData.ContainsKey(CreateKey("AdditionalDamage")))
            {
                attack.AddDamage(Convert.ToInt32(GameSaver.saveData[CreateKey("AdditionalDamage")]));
            }
            if(GameSaver.saveData.ContainsKey(CreateKey("FaceLeft")))
            {
                UpdateFacing(Convert.ToBoolean(GameSaver.saveData[CreateKey("FaceLeft")]));
            }

            // z always stays 1, and any coordinate without a saved value also stays 1.
            Vector3 checkpointPos = Vector3.one;
            if (GameSaver.saveData.ContainsKey(CreateKey("CheckpointPosX")))
            {
                checkpointPos.x = (float)Convert.ToDouble(GameSaver.saveData[CreateKey("CheckpointPosX")]);
            }
            if (GameSaver.saveData.ContainsKey(CreateKey("CheckpointPosY")))
            {
                checkpointPos.y = (float)Convert.ToDouble(GameSaver.saveData[CreateKey("CheckpointPosY")]);
            }
            if (GameSaver.saveData.ContainsKey(CreateKey("CheckpointScene")))
            {
                GetComponent<PlayerSpawner>().SetCheckpoint(checkpointPos, GameSaver.saveData[CreateKey("CheckpointScene")]);
                // Only a load from the menu moves the player to the checkpoint at once; otherwise
                // the spawner just records the checkpoint.
                if (isLoadingFromMenu)
                {
                    isLoadingFromMenu = false;
                    GetComponent<PlayerSpawner>().SetNewSpawnpoint(checkpointPos);
                    GetComponent<PlayerSpawner>().Spawn();
                }
            }
        }

        /// <summary>
        /// CreateKey("Dash") gives "Player_Dash"; PlayerHealth and PlayerSpawner build their keys
        /// the same way.
        /// </summary>
        private static string baseKey = "Player_";
        public static string CreateKey(string p_Key)
        {
            return baseKey + p_Key;
        }

        /// <summary>
        /// Reading the stage also cancels the pending reset, so the combo does not fall back to One
        /// in the middle of an attack.
        /// </summary>
        public AttackAnim GetCurrentAttackAnim()
        {
            // Cancels the pending return to the first anim
            if (resetAttackCoroutine != null)
            {
                StopCoroutine(resetAttackCoroutine);
            }
            return (AttackAnim)entityAC.GetFloat(hashCurrAttackAnimPara);
        }

        /// <summary>
        /// Cycles One, Two, Three, One. It writes the stage to the animator and schedules a return
        /// to One after the attack's resetAttackComboAfter delay.
        /// </summary>
        public void NextAttackAnim()
        {
            if (currAnim == AttackAnim.Three)
            {
                currAnim = AttackAnim.One;
            }
            else
            {
                currAnim = currAnim + 1;
            }

            // After some time go back to first anim
            resetAttackCoroutine = StartCoroutine(ResetAttackComboAnim());

            entityAC.SetFloat(hashCurrAttackAnimPara, (float)currAnim);
        }

        public IEnumerator ResetAttackComboAnim()
        {
            yield return new WaitForSeconds(attack.resetAttackComboAfter);
            currAnim = AttackAnim.One;
            entityAC.SetFloat(hashCurrAttackAnimPara, (float)currAnim);
        }

        public void PlaySound(SoundFile file)
        {
            playerAudioSource.loop = false;

            switch (file)
            {
                case SoundFile.jumpSound:
                    playerAudioSource.PlayOneShot(jumpSound);
                    break;

                case SoundFile.airJumpSound:
                    playerAudioSource.PlayOneShot(doubleJumpSound);
                    break;

                case SoundFile.dashSound:
                    playerAudioSource.PlayOneShot(dashSound);
                    break;

                case SoundFile.stompSound:
                    playerAudioSource.PlayOneShot(stompSound);
                    break;

                case SoundFile.attackSound:
                    // Randmom attack effect when attacking
                    int rand = UnityEngine.Random.Range(0, 3);
                    if (rand == 0)
                    {
                        playerAudioSource.PlayOneShot(attackSound1);
                    }
                    if (rand == 1)
                    {
                        playerAudioSource.PlayOneShot(attackSound2);
                    }
                    if (rand == 2)
                    {
                        playerAudioSource.PlayOneShot(attackSound3);
                    }
                    break;
            }
        }
    }
}
