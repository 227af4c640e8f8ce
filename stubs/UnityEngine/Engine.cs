// Stand-in for Unity's player loop: Engine, the host's hook and the only class that Unity lacks, runs the frames;
// Time, Input, Screen and SceneManager read and feed it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene name -> the builder that makes its objects; filled by the host.</summary>
        public static readonly Dictionary<string, Action> Scenes = new();
        /// <summary>Every live object of the scene, prefabs included.</summary>
        public static readonly List<GameObject> Objects = new();
        public static readonly HashSet<KeyCode> HeldKeys = new();
        public static readonly List<Touch> Touches = new();
        /// <summary>Each sound and animation played, as "object" or "object: clip"; the host clears it.</summary>
        public static readonly List<string> Played = new();

        internal class Invoke { public MonoBehaviour owner; public string method; public double due; public float rate; }
        internal class Coroutine { public MonoBehaviour owner; public string method; public IEnumerator steps; public double due; public int frame; }

        internal static readonly List<Invoke> invokes = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(Object obj, double due)> destroys = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();
        internal static double time, sinceLoad;
        internal static float deltaTime;
        static int frame;
        internal static string sceneToLoad;
        internal static bool loading;
        public static string SceneName { get; private set; }

        /// <summary>One frame: time moves on; Start, Update; due invokes and coroutines; contacts; destroys; a scene load.</summary>
        public static void Step(float dt)
        {
            frame++;
            deltaTime = dt;
            time += dt;
            sinceLoad += dt;

            List<MonoBehaviour> behaviours = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b))
                    b.Send("Update");

            foreach (Invoke i in invokes.ToList())
                if (time >= i.due && invokes.Contains(i))
                {
                    i.due += i.rate;
                    i.owner.Send(i.method);
                }
            foreach (Coroutine c in coroutines.ToList())
                if (frame > c.frame && time >= c.due && coroutines.Contains(c))
                    Resume(c);

            Contacts();

            foreach (var d in destroys.ToList())
                if (time >= d.due)
                {
                    destroys.Remove(d);
                    Remove(d.obj);
                }

            if (sceneToLoad != null)
            {
                SceneName = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject o in Objects.ToList())
                    Remove(o);
                destroys.Clear();
                sinceLoad = 0;
                // As a scene file is read: every object and field is set before the first Awake.
                loading = true;
                Scenes[SceneName]();
                loading = false;
                foreach (GameObject o in Objects.ToList())
                    if (o.activeSelf)
                        o.SetActive(true);
            }

            // Invokes and coroutines end with their object.
            invokes.RemoveAll(i => i.owner.destroyed);
            coroutines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>Frames of 1/60 s.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--)
                Step(1 / 60f);
        }

        /// <summary>
        /// Only the object's own active flag counts, as objects here have no parents; Unity goes by
        /// activeInHierarchy.
        /// </summary>
        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeSelf && !b.gameObject.destroyed;

        internal static void Resume(Coroutine c)
        {
            if (c.steps.MoveNext())
            {
                c.frame = frame;
                c.due = time + ((c.steps.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
                coroutines.Remove(c);
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is Component c)
                c.gameObject.components.Remove(c);
            if (obj is GameObject g)
            {
                Objects.Remove(g);
                g.components.ForEach(part => part.destroyed = true);
            }
        }

        /// <summary>Pairs of active circles that start to overlap, where one side has a script.</summary>
        static void Contacts()
        {
            List<Collider2D> colliders = Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            bool[] scripted = colliders.Select(c => c.gameObject.components.Any(p => p is MonoBehaviour)).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = 0; scripted[i] && j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Colliders are circles compared by centre distance; Unity's 2D physics uses
                    // the colliders' real shapes and sends these messages only when at least one
                    // side has a Rigidbody2D.
                    if (i == j || (scripted[j] && j < i) || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            touching = now;
        }

        static void SendAll(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                b.Send(message, arg);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)Engine.sinceLoad;
    }

    /// <summary>
    /// Only the two arrow keys exist, where Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static int touchCount => Engine.Touches.Count;
        public static Touch GetTouch(int index) => Engine.Touches[index];
        public static bool GetKey(KeyCode key) => Engine.HeldKeys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait 1080 by 1920 in settable fields, where Unity reports the real window
        /// through read-only properties; with these values Screen.height / 7 is 274 by integer
        /// division, and a touch left of x 540 counts as left.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Done at the end of the frame: every object goes and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
