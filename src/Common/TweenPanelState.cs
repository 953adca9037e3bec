/*
 * Names four states of a tweened panel: closed, opening, opened, closing.
 */
namespace Assets.Scripts.Common
{
    public enum TweenPanelState
    {
        Closed,
        Opening,
        Opened,
        Closing
    }
}
