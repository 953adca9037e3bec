namespace Assets.Scripts.Common
{
    /// <summary>
    /// A behaviour with one instance in the scene, known from its Awake on.
    /// </summary>
    public class Singleton<T> : Script where T : Script
    {
        public static T Instance { get; private set; }

        public void Awake()
        {
            Instance = this as T;
        }
    }
}
