// Stand-in for the Unity engine: the scene objects, coroutines and frame loop that the project
// calls, with a frame loop run by hand on one thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating ends the coroutines of every behaviour that is no longer active.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) FrameLoop.Stop(c => c.owner != null && !c.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        /// <summary>This object's components of type T and those of every object below it.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            includeInactive || gameObject.activeInHierarchy
                ? gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray()
                : new T[0];
    }

    public class Transform : Component
    {
        private Transform _parent;
        public readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set
            {
                // Setting a parent here only adds this transform to the new parent's children and
                // never removes it from the old parent's list; a null parent throws a
                // NullReferenceException, unlike Unity, where null moves the object to the scene
                // root.
                _parent = value;
                value.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => FrameLoop.Stop(c => c == routine);

        /// <summary>Stops this behaviour's coroutines made by the iterator method of that name.</summary>
        public void StopCoroutine(string methodName) =>
            FrameLoop.Stop(c => c.owner == this && c.routine.GetType().Name.StartsWith("<" + methodName + ">"));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The engine's player loop: each frame advances Time.time and resumes the coroutines that are
    /// due. Played records what the scene was told to play.
    /// </summary>
    public static class FrameLoop
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        public static readonly List<string> Played = new List<string>();

        public static void RunFrame(float deltaTime)
        {
            Time.time += deltaTime;
            foreach (var coroutine in running.ToArray())
            {
                if (running.Contains(coroutine) && Time.time >= coroutine.resumeAt) Step(coroutine);
            }
        }

        /// <summary>Runs frames of 20 ms for that many seconds.</summary>
        public static void Run(float seconds)
        {
            for (var frames = (int)Math.Round(seconds * 50, MidpointRounding.AwayFromZero); frames > 0; frames--) RunFrame(0.02f);
        }

        /// <summary>Runs the first step at once; a yielded null resumes next frame.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Predicate<Coroutine> match) => running.RemoveAll(match);

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) running.Remove(coroutine);
            else coroutine.resumeAt = Time.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play only records the component's name in FrameLoop.Played and emits nothing, unlike
        /// Unity, which starts the particle system.
        /// </summary>
        public void Play() => FrameLoop.Played.Add(name);
    }

    public class Animator : Component
    {
        public void Play(string stateName) => FrameLoop.Played.Add(name + ":" + stateName);
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Play only records the name in FrameLoop.Played and makes no sound, unlike Unity's
        /// AudioSource.
        /// </summary>
        public void Play() => FrameLoop.Played.Add(name);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, unlike Unity, where the editor adds the required
        /// component when the script is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Empty in this stub, whereas Unity's Image draws a sprite.
    /// </summary>
    public class Image : MonoBehaviour
    {
    }
}
