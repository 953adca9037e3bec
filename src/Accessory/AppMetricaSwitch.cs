/*
 * Whenever the inspector values are validated, the sibling AppMetrica component's API key is set
 * to the Google Play key.
 */
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    [ExecuteInEditMode]
    public class AppMetricaSwitch : MonoBehaviour
    {
        public string APIKeyGooglePlay;
        public string APIKeyAppStore;

        public void OnValidate()
        {
            GetComponent<AppMetrica>().APIKey = APIKeyGooglePlay;
        }
    }
}
