/*
 * Saves the profile every 60 seconds while the object lives, with each save coroutine starting the
 * next one.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Autosave : MonoBehaviour
    {
        public void Start()
        {
            StartCoroutine(SaveLoop(60));
        }

        private IEnumerator SaveLoop(float delay)
        {
            yield return new WaitForSeconds(delay);
            Profile.Instance.Save();
            StartCoroutine(SaveLoop(60));
        }
    }
}
