using UnityEngine;

namespace Assets.Scripts.Common
{
    public static class PrefabsHelper
    {
        /// <summary>
        /// A copy of the prefab of that name, under parent.
        /// </summary>
        public static GameObject Instantiate(string name, Transform parent)
        {
            var copy = Object.Instantiate(Resources.Load<GameObject>(name));
            copy.name = name;
            copy.transform.parent = parent;
            return copy;
        }
    }
}
