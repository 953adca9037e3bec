/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Page : MonoBehaviour
    {
    }
}
