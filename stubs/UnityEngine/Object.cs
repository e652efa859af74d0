// Stand-in for the Unity engine's objects: UnityEngine.Object, GameObject, Component and
// MonoBehaviour, with the lifecycle the scripts rely on (Awake, Start, Update, coroutines,
// Instantiate, Destroy). It renders nothing; Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        private static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the whole hierarchy under the original's GameObject; references into it point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
            {
                (pair.Value as Component)?.CopyFrom((Component)pair.Key, map);
            }

            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            Host.AwakeTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                if (component != source.transform)
                {
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                }
            }

            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        /// <summary>
        /// Gone, with its children, by the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // This stub casts to GameObject, so passing a component throws InvalidCastException,
            // unlike Unity, which removes only that component.
            Host.destroyQueue.Add((GameObject)obj);
        }

        /// <summary>
        /// A component throws here on the cast, unlike Unity, which keeps the component's
        /// GameObject across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            // This stub gives every GameObject a RectTransform, where Unity's constructor gives a
            // plain Transform.
            this.transform = (Transform)this.Attach(new RectTransform());
            Host.roots.Add(this.transform);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return this.active; }
        }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.active = value;
            Host.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)this.Attach(new T());
            Host.AwakeTree(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }

            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Takes the engine state (and, for scripts, the public fields) of the component it is a copy of.
        /// </summary>
        internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
        }
    }

    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
            }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            // This stub copies only public instance fields, while Unity copies serialized fields,
            // which include private ones marked SerializeField.
            foreach (var field in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(source);
                field.SetValue(this, value is Object reference && map.ContainsKey(reference) ? map[reference] : value);
            }
        }

        /// <summary>
        /// Calls the script's message (Awake, Start, Update) if it has one; an exception is logged, as Unity does.
        /// </summary>
        internal void Send(string message)
        {
            string key = this.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = this.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                methods[key] = method;
            }

            try
            {
                method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
