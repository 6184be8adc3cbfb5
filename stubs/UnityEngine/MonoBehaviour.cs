// Stands in for UnityEngine.MonoBehaviour: coroutines started on a script.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = Engine.Invoke(this, methodName, value is null ? System.Array.Empty<object>() : new[] { value }, false);
            return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) { Engine.running.ForEach(c => { if (c.owner == this && c.method == methodName) c.done = true; }); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }
}
