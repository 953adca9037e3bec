/*
 * Deactivates its game object at startup when the device's system language matches the chosen one.
 */
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class DisableForLanguage : MonoBehaviour
    {
        public SystemLanguage Language;

        public void Awake()
        {
            if (Application.systemLanguage == Language)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
