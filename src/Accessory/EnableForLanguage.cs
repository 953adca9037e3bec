/*
 * Keeps its game object active only when the device's system language is the chosen one, and
 * deactivates it otherwise.
 */
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class EnableForLanguage : MonoBehaviour
    {
        public SystemLanguage Language;
        
        public void Awake()
        {
            if (Application.systemLanguage != Language)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
