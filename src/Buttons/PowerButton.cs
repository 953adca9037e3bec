/*
 * A shop card for one activity upgrade. Initialize lays out the one or two stat rows the activity
 * changes, placing them by whether the card is on the left. RefreshState works out whether the
 * upgrade is ready, unaffordable, locked or maxed, and redraws only when that changes. Pressing
 * the card buys the upgrade when ready, or bounces the labels that explain why it cannot. Refresh
 * paints the frame, background, title, description, price, count and stat values. It plays a
 * highlight when a state drawn as Ready meets changed stat texts.
 */
using System.Globalization;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Data;
using Assets.Scripts.Enums;
using Assets.Scripts.GameData;
using Assets.Scripts.Interface;
using Assets.Scripts.Logic;
using UnityEngine;

namespace Assets.Scripts.Buttons
{
    public class PowerButton : GameButton
    {
        public UISprite Frame;
        public UISprite Background;
        public UISprite Icon;
        public ActivityId ActivityId;
        public UILabel[] Name;
        public GameObject Attributes;
        public UILabel Description;
        public UILabel Count;
        public UILabel Price;
        public UILabel Training;
        public UILabel Meditation;
        public UILabel Vitality;
        public UILabel Power;
        public UILabel Defense;
        public UILabel Regeneration;
        public UILabel Critical;
        /// <summary>
        /// Last state drawn. It starts as Unknown, the zero value, which GetState never returns, so
        /// the first RefreshState always redraws.
        /// </summary>
        private State _state;

        public void Initialize(bool left)
        {
            // Parameters are looked up with the level stored in the profile for this activity.
            var activityParams = ActivityList.GetActivityParams(ActivityId, Profile.Instance.Activities[ActivityId].Int);

            // Each stat the activity changes adds its label's parent row, in a fixed order:
            // training, meditation, vitality, power, defense, regeneration, critical.
            var views = new System.Collections.Generic.List<Transform>();
            if (activityParams.Training != 0)
            {
                views.Add(Training.transform.parent);
            }

            if (activityParams.Meditation != 0)
            {
                views.Add(Meditation.transform.parent);
            }

            if (activityParams.Vitality != 0)
            {
                views.Add(Vitality.transform.parent);
            }

            if (activityParams.Power != 0)
            {
                views.Add(Power.transform.parent);
            }
            
            if (activityParams.Defense != 0)
            {
                views.Add(Defense.transform.parent);
            }

            if (activityParams.Regeneration != 0)
            {
                views.Add(Regeneration.transform.parent);
            }

            if (activityParams.Critical != 0)
            {
                views.Add(Critical.transform.parent);
            }

            // One row sits at y -40 with x at 240 on left cards and -240 otherwise. Two rows stack
            // at y -10 and -45, with x at ±240 and ±210. Zero rows, or three or more, throw
            // NotImplementedException.
            if (views.Count == 1)
            {
                views[0].gameObject.SetActive(true);
                views[0].localPosition = left ? new Vector3(240, -40) : new Vector3(-240, -40);
            }
            else if (views.Count == 2)
            {
                views[0].gameObject.SetActive(true);
                views[0].localPosition = left ? new Vector3(240, -10) : new Vector3(-240, -10);
                views[1].gameObject.SetActive(true);
                views[1].localPosition = left ? new Vector3(210, -45) : new Vector3(-210, -45);
            }
            else
            {
                throw new System.NotImplementedException();
            }

            // The icon is flipped horizontally on right-hand cards.
            Icon.flip = left ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
        }

        public void RefreshState(long playerLevel, long energy)
        {
            // playerLevel and energy come from the caller, while the activity level checked
            // against LevelMax is the Level of the looked-up params.
            var activityParams = ActivityList.GetActivityParams(ActivityId, Profile.Instance.Activities[ActivityId].Int);
            // The card is redrawn only when the computed state differs from the stored one.
            var state = GetState(playerLevel, energy, activityParams.Level.Long);
            if (state == _state) return;
            Refresh(activityParams, state);
        }

        protected override void Action()
        {
            // Presses are ignored unless the panel two levels up reports Opened, so taps while it
            // opens or closes do nothing.
            if (transform.parent.parent.GetComponent<TweenPanel>().State != TweenPanelState.Opened)
            {
                return;
            }
            // State is recomputed from live values, with the activity level taken straight from
            // the profile. Storing it in _state before Refresh lets Refresh's highlight check see
            // Ready after a purchase.
            _state = GetState(Player.GetLevel(), Profile.Instance.Energy.Long, Profile.Instance.Activities[ActivityId].Long);
            switch (_state)
            {
                case State.Ready:
                    // After Buy, params and state are fetched again so the card shows the new
                    // level, and the count label bounces to mark the purchase.
                    Singleton<Powers>.Instance.Buy(ActivityId);
                    PositionSpring.Begin(Count);
                    Refresh(ActivityList.GetActivityParams(ActivityId, Profile.Instance.Activities[ActivityId].Int), 
                        GetState(Player.GetLevel(), Profile.Instance.Energy.Long, Profile.Instance.Activities[ActivityId].Long));
                    AudioPlayer.PlayEffect("Buy");
                    break;
                case State.NoEnergy:
                    // This overrides the activity description until the next Refresh. It bounces
                    // the price and the hero's energy label to point at the shortfall.
                    Description.SetLocalizedText("%Power.NoEnergy.Description%");
                    PositionSpring.Begin(Description);
                    PositionSpring.Begin(Price);
                    PositionSpring.Begin(Singleton<TapHero>.Instance.Energy);
                    break;
                case State.Locked:
                    PositionSpring.Begin(Description);
                    // Bounces the description, which already names the required level, and the
                    // hero's level label.
                    PositionSpring.Begin(Singleton<TapHero>.Instance.Level);
                    break;
                case State.Max:
                    PositionSpring.Begin(Count);
                    break;
            }
        }

        enum State
        {
            Unknown,
            Ready,
            NoEnergy,
            Locked,
            Max
        }

        private void Refresh(ActivityParams activityParams, State state)
        {
            var priceString = activityParams.Price.ShortString;

            // Only Ready uses the active frame and background; every other state uses the Inactive
            // sprites.
            Frame.spriteName = state == State.Ready ? "Frame" : "FrameInactive";
            Background.spriteName = GetSpriteName(activityParams, state == State.Ready);
            // Locked cards show a generic locked title instead of the activity's own key.
            SetTitle(state == State.Locked ? "%Power.Locked%" : "%" + ActivityId + "%");
            Icon.spriteName = ActivityId.ToString();

            switch (state)
            {
                case State.Ready:
                    Description.SetLocalizedText("%" + ActivityId + ".Description%");
                    Price.SetText("$" + priceString);
                    Count.SetText(activityParams.Level);
                    break;
                case State.Max:
                    Description.SetLocalizedText("%" + ActivityId + ".Description%");
                    Price.SetText(null);
                    Count.SetLocalizedText("%Power.MaxLevel%");
                    break;
                case State.NoEnergy:
                    Description.SetLocalizedText("%" + ActivityId + ".Description%");
                    Price.SetText("$" + priceString);
                    Count.SetText(activityParams.Level);
                    break;
                case State.Locked:
                    // The locked description is formatted with the required player level.
                    Description.SetLocalizedText("%Power.Locked.Description%", activityParams.LevelRequired);
                    Price.SetText(null);
                    Count.SetText(activityParams.Level);
                    break;
            }

            // All seven stat texts are joined before the update and joined again afterwards, so a
            // change in any one of them is detected.
            var previousTexts = Training.text + Meditation.text + Vitality.text + Power.text + Defense.text + Regeneration.text + Critical.text;
            if (state == State.Locked)
            {
                // Every stat label shows "?" on a locked card, hiding the values.
                Training.text = Meditation.text = Vitality.text = Power.text = Defense.text = Regeneration.text = Critical.text = "?";
            }
            else
            {
                // Only stats the activity changes are written, and other labels keep their text.
                // Training and meditation pass their Long value, so they show whole numbers.
                if (activityParams.Training != 0)
                {
                    Training.SetText(GetSignValue(activityParams.Training.Long));
                }
                if (activityParams.Meditation != 0)
                {
                    Meditation.SetText(GetSignValue(activityParams.Meditation.Long));
                }
                if (activityParams.Vitality != 0)
                {
                    Vitality.SetText(GetSignValue(activityParams.Vitality));
                }
                if (activityParams.Power != 0)
                {
                    Power.SetText(GetSignValue(activityParams.Power));
                }
                if (activityParams.Defense != 0)
                {
                    Defense.SetText(GetSignValue(activityParams.Defense));
                }
                if (activityParams.Regeneration != 0)
                {
                    Regeneration.SetText(GetSignValue(activityParams.Regeneration));
                }
                if (activityParams.Critical != 0)
                {
                    Critical.SetText(GetSignValue(activityParams.Critical));
                }
            }

            // This checks _state, which is the state drawn before this call or the one Action just
            // set, not the new state. It also needs some stat text to have changed. All seven
            // labels bounce, including rows not in use.
            if (_state == State.Ready && previousTexts != Training.text + Meditation.text + Vitality.text + Power.text + Defense.text + Regeneration.text + Critical.text)
            {
                PositionSpring.Begin(Training);
                PositionSpring.Begin(Meditation);
                PositionSpring.Begin(Vitality);
                PositionSpring.Begin(Power);
                PositionSpring.Begin(Defense);
                PositionSpring.Begin(Regeneration);
                PositionSpring.Begin(Critical);
                AudioPlayer.PlayEffect("Special");
            }

            // Stored last so that the highlight check above still sees the previous state.
            _state = state;
        }

        /// <summary>
        /// Same split as CustomTitle: the first character goes to Name[0] and the rest to Name[1].
        /// The localized title must have at least one character.
        /// </summary>
        private void SetTitle(string title)
        {
            title = Localization.Get(title);
            Name[0].text = title.Substring(0, 1);
            Name[1].text = title.Substring(1, title.Length - 1);
        }

        /// <summary>
        /// The checks run in priority order: maxed beats locked, and locked beats unaffordable. The
        /// max test reads as (LevelMax &gt; 0 and activityLevel &gt;= LevelMax) or price null or
        /// price overflowing, so a LevelMax of zero or less means no cap. The params are always
        /// re-fetched from the profile. Example: with LevelMax 10 and level 10 the result is Max.
        /// With LevelRequired 5 and player level 4 it is Locked. With price 300 and balance 250 it
        /// is NoEnergy.
        /// </summary>
        private State GetState(long playerLevel, long balance, long activityLevel)
        {
            var activityParams = ActivityList.GetActivityParams(ActivityId, Profile.Instance.Activities[ActivityId].Int);

            if (activityParams.LevelMax > 0 && activityLevel >= activityParams.LevelMax ||
                activityParams.Price == null || activityParams.Price.IsOverflow)
            {
                return State.Max;
            }

            if (activityParams.LevelRequired > playerLevel)
            {
                return State.Locked;
            }

            if (activityParams.Price.Value > balance)
            {
                return State.NoEnergy;
            }

            return State.Ready;
        }

        /// <summary>
        /// Rounds to three decimals and formats with the invariant culture, so the separator is
        /// always a dot. Non-negative values get a leading plus: 1.23456 gives "+1.235", -0.5 gives
        /// "-0.5" and 0 gives "+0".
        /// </summary>
        private static string GetSignValue(double value)
        {
            var rounded = System.Math.Round(value, 3).ToString(CultureInfo.InvariantCulture);
            return value >= 0 ? "+" + rounded : rounded;
        }

        /// <summary>
        /// The first positive stat in this order picks the colour: training yellow, meditation
        /// blue, vitality green, power red, defense purple, critical red, regeneration green.
        /// Critical is checked before regeneration here, unlike the row order in Initialize. With
        /// no positive stat the result is null.
        /// </summary>
        private static string GetSpriteName(ActivityParams activityParams, bool ready)
        {
            if (activityParams.Training > 0)
            {
                return ready ? "CommonYellow" : "CommonYellowInactive";
            }
            if (activityParams.Meditation > 0)
            {
                return ready ? "CommonBlue" : "CommonBlueInactive";
            }
            if (activityParams.Vitality > 0)
            {
                return ready ? "CommonGreen" : "CommonGreenInactive";
            }
            if (activityParams.Power > 0)
            {
                return ready ? "CommonRed" : "CommonRedInactive";
            }
            if (activityParams.Defense > 0)
            {
                return ready ? "CommonPurple" : "CommonPurpleInactive";
            }
            if (activityParams.Critical > 0)
            {
                return ready ? "CommonRed" : "CommonRedInactive";
            }
            if (activityParams.Regeneration > 0)
            {
                return ready ? "CommonGreen" : "CommonGreenInactive";
            }
            return null;
        }
    }
}
