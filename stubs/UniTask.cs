// Stand-in for UniTask: UniTask.Delay, awaited, resumes on the stand-in engine's frame loop.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public sealed class UniTask : INotifyCompletion
    {
        private float due;

        /// <summary>
        /// Unlike UniTask, Delay here takes no cancellation token, so a pending delay cannot be
        /// cancelled through it.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan) => new UniTask { due = Time.time + (float)delayTimeSpan.TotalSeconds };

        public UniTask GetAwaiter() => this;
        public bool IsCompleted => Time.time >= due;
        public void GetResult() { }
        public void OnCompleted(Action continuation) => FrameLoop.Start(null, ResumeWhenDue(continuation));

        private IEnumerator ResumeWhenDue(Action continuation)
        {
            while (!IsCompleted) yield return null;
            continuation();
        }
    }
}
