// Stand-in for Unity's Transform: the object tree and positions, with no rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Vector3 _localScale = Vector3.one;

        /// <summary>
        /// Setting it keeps localPosition.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            // Unlike Unity, where assigning parent keeps the world position, here the world
            // position moves with the new parent.
            set
            {
                if (_parent != null)
                {
                    _parent.Children.Remove(this);
                }
                else
                {
                    Host.Roots.Remove(gameObject);
                }
                _parent = value;
                if (value != null)
                {
                    value.Children.Add(this);
                }
                else
                {
                    Host.Roots.Add(gameObject);
                }
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            // Ignores scale, unlike Unity, where a parent's scale and rotation affect position.
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(Children).GetEnumerator();
        }
    }
}
