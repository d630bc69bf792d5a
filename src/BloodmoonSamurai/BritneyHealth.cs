/*
 * CharacterHealth subclass whose Initialise and Health overrides only forward to the base, so it
 * behaves exactly like CharacterHealth.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class BritneyHealth : CharacterHealth
    {
        protected override void Initialise()
        { 
            base.Initialise();
        }

        public override int Health
        {
            get
            {
                return base.Health;
            }

            protected set
            {
                base.Health = value;
            }
        }
    }
}
