/*
 * Names the two kinds of attack that a boss's parameters can hold.
 */
namespace Assets.Scripts.Data
{
    public enum AttackType
    {
        Melee,
        Firearm
    }
}
