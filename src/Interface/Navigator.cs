/*
 * A behaviour that only holds a reference to one TweenPanel.
 */
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Interface
{
    public class Navigator : MonoBehaviour
    {
        public TweenPanel Panel;
    }
}
