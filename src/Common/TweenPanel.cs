using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A panel that slides in from a side and out to a side, in DefaultTimeout seconds.
    /// </summary>
    public class TweenPanel : Script
    {
        private const float Offset = 1000;
        public float DefaultTimeout = 0.4f;
        public TweenPanelState State = TweenPanelState.Opened;

        public void Show()
        {
            Show(TweenDirection.Right);
        }

        /// <summary>
        /// Comes in from that side; Opened once it stands still.
        /// </summary>
        public void Show(TweenDirection direction)
        {
            Slide(direction == TweenDirection.Left ? -Offset : Offset, 0, TweenPanelState.Opening, TweenPanelState.Opened);
        }

        public void Hide()
        {
            Hide(TweenDirection.Left);
        }

        /// <summary>
        /// Goes out to that side.
        /// </summary>
        public void Hide(TweenDirection direction)
        {
            Slide(transform.localPosition.x, direction == TweenDirection.Left ? -Offset : Offset, TweenPanelState.Closing, TweenPanelState.Closed);
        }

        private void Slide(float from, float to, TweenPanelState state, TweenPanelState end)
        {
            State = state;
            transform.localPosition = new Vector3(from, transform.localPosition.y);
            TweenPosition.Begin(gameObject, DefaultTimeout, new Vector3(to, transform.localPosition.y));
            TaskScheduler.Kill(Id);
            TaskScheduler.CreateTask(() => State = end, Id, DefaultTimeout);
        }
    }
}
