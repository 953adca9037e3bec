/*
 * Names five modifiers that a boss's parameters can carry in Mod.
 */
namespace Assets.Scripts.Enums
{
    public enum BossMod
    {
        Fast,
        Fat,
        Power,
        Armored,
        Danger
    }
}
