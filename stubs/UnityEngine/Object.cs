// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, Transform, MonoBehaviour.
// Messages (Awake, Start, Update, contacts, invokes, coroutines) are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>An active copy of a GameObject, named "name(Clone)", woken once all its components are on.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied, since for any other Object source is null. The copy
            // is always made active, where Unity's clone keeps the source's active state.
            // Components are shallow copies, so a field pointing at the source's own object still
            // points there, while Unity redirects such references to the clone.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in source.components)
                copy.Attach((Component)c.MemberwiseClone());
            copy.SetActive(true);
            return copy as T;
        }

        /// <summary>Done at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is not null)
                Engine.destroys.Add((obj, Engine.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // Only Awake is sent, and only once; Unity also sends OnEnable and OnDisable on each
            // change, which this stub does not.
            activeSelf = value;
            if (value && !Engine.loading)
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                    b.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.awoken = b.started = false;
                if (activeSelf && !Engine.loading)
                    b.Wake();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 up => rotation * Vector3.up;

        /// <summary>Moves in self space.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
        }

        /// <summary>Calls the method of that name, public or private; an exception is logged, as Unity does.</summary>
        internal object Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{GetType().Name}.{message} on {name}: {e.InnerException}");
                return null;
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

        /// <summary>Runs up to the first yield now, then on from the frame loop.</summary>
        public void StartCoroutine(string methodName)
        {
            var routine = new Engine.Coroutine { owner = this, method = methodName, steps = (IEnumerator)Send(methodName) };
            Engine.coroutines.Add(routine);
            Engine.Resume(routine);
        }

        public void StopCoroutine(string methodName) =>
            Engine.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this) && c.method == methodName);
    }
}
