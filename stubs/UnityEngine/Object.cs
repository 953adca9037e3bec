// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): a plain replacement that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Marks a non-public field that Instantiate copies, as Unity's serializer does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Unlike Unity's Object, this class overloads neither == nor a bool conversion, so a destroyed
    /// object still compares unequal to null.
    /// </summary>
    public class Object
    {
        private string _name;
        internal bool Destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Copies the whole object tree of original; references inside the tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var copy = source.Copy(map);
            foreach (var pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Host.Awaken(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Host.Destroy(obj, t);
        }

        /// <summary>
        /// Public fields and [SerializeField] ones are copied, the others keep their initial values.
        /// </summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic && !field.IsNotSerialized || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(target, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            var array = value as Array;
            if (obj != null && map.ContainsKey(obj))
            {
                return map[obj];
            }
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        [SerializeField] private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Components.Add(new Transform { Owner = this });
            Host.Roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            Host.Awaken(this);
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        /// <summary>
        /// This object first, then its active children depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            // Returns this object's own component even when the object is inactive, unlike Unity,
            // which finds components only on active objects by default.
            var found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.Owner = this;
            Components.Add(component);
            Host.Awaken(this);
            return component;
        }

        /// <summary>
        /// Calls the method on every behaviour of this object that has it, with value when it takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no behaviour has does nothing here, unlike Unity, whose default
            // SendMessage logs an error for a missing receiver.
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in Components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.Owner = copy;
                copy.Components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(map).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner.transform; }
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return Owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return Owner.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            Owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            // Only stores the flag, unlike Unity, where changing enabled on a MonoBehaviour calls
            // OnEnable or OnDisable.
            set { _enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        internal readonly List<KeyValuePair<IEnumerator, float>> Coroutines = new List<KeyValuePair<IEnumerator, float>>();
        internal bool Awoken;
        internal bool Started;

        /// <summary>
        /// Runs the routine to its first yield; a WaitForSeconds resumes it that much later.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        internal void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                Coroutines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? 0 : wait.Seconds)));
            }
        }

        /// <summary>
        /// Calls a message such as Awake or OnClick if this behaviour has it; exceptions reach the caller.
        /// </summary>
        internal void Call(string message, object value = null)
        {
            var key = GetType().FullName + "." + message;
            if (!Methods.ContainsKey(key))
            {
                MethodInfo method = null;
                for (var type = GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(i => i.Name == message && i.GetParameters().Length <= 1);
                }
                Methods[key] = method;
            }
            if (Methods[key] == null)
            {
                return;
            }
            try
            {
                Methods[key].Invoke(this, Methods[key].GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException exception)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
