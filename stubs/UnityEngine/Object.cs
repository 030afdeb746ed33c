// Stand-in for the Unity engine (UnityEngine), the host that loads this module; not the engine itself.
// It does for these scripts what Unity does: objects, components, lifecycle messages, serialized fields.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> _live = new List<Object>();
        bool _destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => Alive(obj);
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
        public override int GetHashCode() => base.GetHashCode();

        static bool Alive(Object obj) => !ReferenceEquals(obj, null) && !obj._destroyed;

        internal static void Register(Object obj) => _live.Add(obj);

        /// <summary>
        /// This stub copies only a single GameObject with no child objects. A ScriptableObject
        /// original fails the cast to Component here, while Unity's Instantiate copies it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            (original as GameObject ?? ((Component)(Object)original).gameObject).Clone(copies);
            return (T)copies[original];
        }

        /// <summary>
        /// This stub destroys at once, while Unity defers destruction until after the current
        /// frame's update. A component passed directly gets no OnDisable or OnDestroy here, though
        /// Unity sends both.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeSelf) foreach (var component in gameObject.components) Send(component, "OnDisable");
                // OnDestroy goes to every component here, even ones never awoken because their
                // object was never active. Unity sends it only to objects that were once active.
                foreach (var component in gameObject.components) Send(component, "OnDestroy");
                foreach (var component in gameObject.components) Destroy(component);
            }

            obj._destroyed = true;
            _live.Remove(obj);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            _live.OfType<T>().Where(obj => includeInactive || (obj as GameObject ?? (obj as Component)?.gameObject)?.activeSelf != false).ToArray();

        // Messages are found by name, private or protected, the most derived one, as Unity finds them.
        internal static void Send(Component component, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                var method = type.GetMethod(message, flags, null, System.Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(component, null);
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
                return;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Register(this);
        }

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component => (T)Attach((Component)SerializedFields.Create(typeof(T)));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (var component in components.ToArray())
            {
                if (value) Enable(component);
                else Send(component, "OnDisable");
            }
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Register(component);
            if (activeSelf) Enable(component);
            return component;
        }

        static void Enable(Component component)
        {
            if (!component.awake) Send(component, "Awake");
            component.awake = true;
            Send(component, "OnEnable");
        }

        // A copy with copies of all its components; references between them point at the copies.
        internal void Clone(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name + "(Clone)") { activeSelf = false };
            copies[this] = copy;
            foreach (var component in components) copies[component] = (Object)SerializedFields.Create(component.GetType());
            foreach (var component in components)
            {
                SerializedFields.Copy(component, copies[component], copies);
                copy.Attach((Component)copies[component]);
            }
            copy.SetActive(activeSelf);
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)SerializedFields.Create(typeof(T));
    }

    public class Sprite : Object { }
}
