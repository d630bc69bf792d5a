/*
 * Skill contract with a settable CanUse, a read-only Used, and Use, Stop and Reset.
 */
namespace BloodmoonSamurai {
    public interface ISkill {

        bool CanUse { get; set; }
        bool Used { get; }
        void Reset();
        void Stop();
        void Use();
    }
}
