// Stand-in for Unity's built-in components: circle colliders and their contacts, camera, light, sound, animation,
// particles, and the UI's Text and Image. No rendering: Play leaves a trace in Engine.Played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A circle around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Light : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Engine.Played.Add(name);
    }

    public class Animation : Behaviour
    {
        public void Play() => Engine.Played.Add(name);

        public void Play(string animation) => Engine.Played.Add(name + ": " + animation);
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public static class Application
    {
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public static class Social
    {
        internal static readonly Dictionary<string, long> best = new();

        /// <summary>Keeps the best score of each board, and calls back true.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long kept) || score > kept)
                best[board] = score;
            callback(true);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Declared only: a namespace exists for a using once it holds a type.
    internal static class Declared
    {
    }
}
