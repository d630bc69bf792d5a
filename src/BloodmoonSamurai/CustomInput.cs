/*
 * Holds one process-wide flag that gates player control; code switches it off and on, and input
 * readers poll CanControl before acting.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public static class CustomInput{
        private static bool canControl = true;

        public static void EnableInput() {
            canControl = true;
        }

        public static void DisableInput() {
            canControl = false;
        }

        public static bool CanControl() {
            return canControl;
        }
    }
}
