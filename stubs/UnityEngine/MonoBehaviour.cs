// Stand-in for Unity's MonoBehaviour and its coroutines: StartCoroutine by IEnumerator or by name,
// StopCoroutine by name or by the Coroutine started, Invoke, and the yield instructions the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Host.StartCoroutine(this, (IEnumerator)Host.CallByName(this, methodName, null, false), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Host.coroutines)
                if (c.owner == this && c.methodName == methodName) c.done = true;
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.coroutines)
                if (c.owner == this) c.done = true;
        }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time)); }
    }
}
