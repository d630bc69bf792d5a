/*
 * Holds the player's melee damage and fires a hitbox in one of four directions. Use marks the
 * attack as used and starts the animation. Perform picks up, down, left or right from input and
 * facing and passes the damage to the hitbox prefab. Stop cancels both hitbox and animation. Reset
 * must run before the next Use succeeds. Damage is a base value plus a separately stored bonus
 * that AddDamage accumulates.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    [System.Serializable]
    public class Attack : ISkill
    {
        public bool canAttack = true;
        public int baseDamage = 1;
        public float attackSpeed = 1;
        public float resetAttackComboAfter = 1;
        public BaseAttack attackprefab;
        public float moveSpeedScale = 1f;
        public float offset;

        protected readonly int hashIsAttackingPara = Animator.StringToHash("isAttacking");
        private Player monoBehaviour;
        private bool used;
        private int damage;

        /// <summary>
        /// The getter adds the bonus and the setter stores only the base part, so base 1 with bonus
        /// 2 reads as 3.
        /// </summary>
        public int Damage { get { return damage + AdditionalDamage; } set { damage = value; } }
        public int AdditionalDamage { get; private set; }

        public void Initialise(Player mono)
        {
            monoBehaviour = mono;
            Damage = baseDamage;
            AdditionalDamage = 0;
        }

        public void Perform()
        {
            // Direction of the attack depending on key input or facing direction
            Vector2 dir = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

            // Defaults direction
            dir.x = Mathf.Approximately(dir.x, 0) ? monoBehaviour.GetFacing() : dir.x;

            // Signed angle between the facing direction and the input direction
            float angle = Vector2.Angle(Vector2.right * monoBehaviour.GetFacing(), dir);
            // Vector2.Angle is unsigned (0 to 180), so the sign comes from vertical input.
            // Pressing only up while facing right gives dir (1, 1) after the default above, which
            // is 45 degrees and meets the up threshold. Pressing only down gives -45, a down
            // attack in the air and a sideways one on the ground.
            angle *= dir.y > 0 ? 1 : -1;

            // Determines direction the attack should go based on the angle
            if (angle >= 45)
            {
                attackprefab.Attack(Damage, BaseAttack.Direction.up, offset);
            }
            else if (angle <= -45 && !monoBehaviour.char2D.IsGrounded)      // Down attack only if not on ground
            {
                attackprefab.Attack(Damage, BaseAttack.Direction.down, offset);
            }
            else if (monoBehaviour.GetFacing() > 0)
            {
                attackprefab.Attack(Damage, BaseAttack.Direction.right, offset);
            }
            else
            {
                attackprefab.Attack(Damage, BaseAttack.Direction.left, offset);
            }
        }

        public void Use()
        {
            if (!canAttack || Used)
            {
                return;
            }

            Used = true;
            monoBehaviour.entityAC.SetBool(hashIsAttackingPara, true);
        }

        public void Stop()
        {
            // Hitbox will dissapear if anim stops
            attackprefab.CancelAttack();

            // Stop anim
            monoBehaviour.entityAC.SetBool(hashIsAttackingPara, false);
        }

        public void Reset()
        {
            Used = false;
        }

        /// <summary>
        /// The bonus accumulates rather than replaces, so each call adds to whatever bonus is
        /// already stored.
        /// </summary>
        public void AddDamage(int p_AdditionalDamage)
        {
            AdditionalDamage += p_AdditionalDamage;
        }

        public bool CanUse { get { return canAttack; } set { canAttack = value; } }
        public bool Used { get { return used; } private set { used = value; } }

    }
}
