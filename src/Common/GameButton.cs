using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A tap on an enabled button runs Action, which calls Listener's Method with Params.
    /// </summary>
    public class GameButton : Script
    {
        public MonoBehaviour Listener;
        public string Method;
        public string Params;
        public bool Enabled = true;

        /// <summary>
        /// NGUI's click.
        /// </summary>
        public void OnClick()
        {
            if (Enabled)
            {
                Action();
            }
        }

        protected virtual void Action()
        {
            Listener.SendMessage(Method, Params);
        }
    }
}
