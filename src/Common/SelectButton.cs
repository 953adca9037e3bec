namespace Assets.Scripts.Common
{
    public class SelectButton : GameButton
    {
        /// <summary>
        /// Runs the button's action as a tap would, enabled or not.
        /// </summary>
        public void Select()
        {
            Action();
        }
    }
}
