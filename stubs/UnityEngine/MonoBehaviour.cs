// Stand-in for UnityEngine.MonoBehaviour: a script component run by the frame loop (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return Host.StartCoroutine(this, (IEnumerator)Host.Invoke(this, methodName, value), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, c => c.Runs(routine)); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.methodName == methodName); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
    }
}
