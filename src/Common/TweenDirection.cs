/*
 * The side a TweenPanel comes in from when shown, or leaves to when hidden.
 */
namespace Assets.Scripts.Common
{
    public enum TweenDirection
    {
        Left,
        Right
    }
}
