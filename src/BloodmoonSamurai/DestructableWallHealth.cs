/*
 * Makes the wall's hitbox a CharacterHealth that reports to its DestructableWall. Every drop in
 * health triggers the wall's damage feedback, and reaching zero breaks it.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class DestructableWallHealth : CharacterHealth
    {
        public DestructableWall parent;

        public override void Damaged()
        {
            base.Damaged();
            parent.Damage();
        }

        public override int Health
        {
            get { return base.Health; }
            protected set
            {
                // The comparison uses the old value, so feedback fires before clamping. For
                // example, health 1 set to -2 calls Damaged, then clamps to 0, then Break.
                if (health > value)
                {
                    Damaged();
                }
                else if(health < value)
                {
                    Healed();
                }

                health = Mathf.Clamp(value, 0, maxHealth);

                if (health <= 0)
                {
                    parent.Break();
                }
            }
        }
    }
}
