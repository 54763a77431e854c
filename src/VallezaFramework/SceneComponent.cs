using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Drives the entities below it, found by name, and runs named timers on the frame loop.
    /// </summary>
    public abstract class SceneComponent : MonoBehaviour
    {
        private readonly Dictionary<string, Coroutine> tasks = new Dictionary<string, Coroutine>();

        public abstract void StartComponent();
        public abstract void EndComponent();

        protected void DisplayEntity(bool isShow, params string[] entityNames)
        {
            foreach (var entityName in entityNames)
            {
                GetEntity<GameObject>(entityName).SetActive(isShow);
            }
        }

        /// <summary>
        /// The entity of that name below this component, inactive ones too: the object itself when
        /// T is GameObject, else its component T.
        /// </summary>
        protected T GetEntity<T>(string entityName)
        {
            var entity = GetComponentsInChildren<Transform>(true).First(t => t.name == entityName).gameObject;
            return entity is T self ? self : entity.GetComponent<T>();
        }

        /// <summary>
        /// Starts the named timer, replacing one of the same name: onStart runs at once, onUpdate
        /// every frame while it waits, and onComplete each time the seconds have passed, count times.
        /// </summary>
        protected void AddTask(string taskName, float seconds, int count, Action onStart, Action onUpdate, Action onComplete)
        {
            DeleteTask(taskName);
            tasks[taskName] = StartCoroutine(RunTask(seconds, count, onStart, onUpdate, onComplete));
        }

        protected void DeleteTask(string taskName)
        {
            if (tasks.Remove(taskName, out var task))
            {
                StopCoroutine(task);
            }
        }

        private IEnumerator RunTask(float seconds, int count, Action onStart, Action onUpdate, Action onComplete)
        {
            onStart?.Invoke();
            for (var i = 0; i < count; i++)
            {
                for (var end = Time.time + seconds; Time.time < end;)
                {
                    onUpdate?.Invoke();
                    yield return null;
                }
                onComplete?.Invoke();
            }
        }
    }
}
