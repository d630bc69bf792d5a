/*
 * Integer-backed enemy kinds; Invalid is zero, which is also the enum's default value.
 */
namespace BloodmoonSamurai {

    public enum EnemyType : int { Invalid = 0, Crawler = 1, Shooting = 2, Patroller = 3, AirPatroler = 4, Britney = 5}
}
