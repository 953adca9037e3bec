/*
 * Keeps the power buttons in step with the profile and carries out purchases. Start sets up each
 * button, then every refresh feeds the player's level and energy to the buttons before updating
 * the tap hero and the hero. A purchase takes the current level's price from energy, raises that
 * activity's level, and refreshes with the tap hero set up again from the new figures.
 */
using Assets.Scripts.Buttons;
using Assets.Scripts.Common;
using Assets.Scripts.Enums;
using Assets.Scripts.GameData;
using Assets.Scripts.Logic;

namespace Assets.Scripts.Interface
{
    /// <summary>
    /// The power cards, and what buying one does.
    /// </summary>
    public class Powers : Singleton<Powers>
    {
        public PowerButton[] Buttons;

        public void Start()
        {
            for (var i = 0; i < Buttons.Length; i++)
            {
                // Even positions get true and odd ones get false, so buttons 0, 2 and 4 differ
                // from 1 and 3.
                Buttons[i].Initialize(i % 2 == 0);
            }
            UpdateState(true);
        }

        public void UpdateState()
        {
            foreach (var button in Buttons)
            {
                button.RefreshState(Player.GetLevel(), Profile.Instance.Energy.Long);
            }
            TapHero.Instance.UpdateState();
            Hero.Instance.UpdateState();
        }

        /// <summary>
        /// True after the level rose: the hero's figures are set up anew too.
        /// </summary>
        public void UpdateState(bool levelUp)
        {
            if (levelUp)
            {
                TapHero.Instance.Setup(Player.GetParams(), Player.GetLevel());
            }
            UpdateState();
        }

        public void Buy(ActivityId activityId)
        {
            var activityParams = ActivityList.GetActivityParams(activityId, Profile.Instance.Activities[activityId].Int);
            Profile.Instance.Energy = Profile.Instance.Energy.Long - activityParams.Price.Value;
            Profile.Instance.Activities[activityId]++;
            // True here makes the tap hero take figures that include the level just bought.
            UpdateState(true);
        }
    }
}
