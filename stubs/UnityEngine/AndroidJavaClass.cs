// Stand-in for UnityEngine.AndroidJavaClass: no Java runtime here, so static calls answer the type's default.
namespace UnityEngine
{
    public class AndroidJavaClass : System.IDisposable
    {
        public AndroidJavaClass(string className) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
    }
}
