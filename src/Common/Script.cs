using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Base of the game's behaviours. Id is unique per instance and keys its scheduled tasks; ids
    /// start above the fixed ones that callers use, such as Enemy.Say's 888.
    /// </summary>
    public class Script : MonoBehaviour
    {
        private static int _lastId = 1000;
        private readonly int _id = ++_lastId;

        public int Id
        {
            get { return _id; }
        }
    }
}
