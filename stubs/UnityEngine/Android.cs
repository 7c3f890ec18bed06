// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity 4 engine): CallStatic logs one line.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_className;
        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        /// <summary>Writes one Debug.Log line naming the class and the call; does nothing else.</summary>
        public void CallStatic(string methodName, params object[] args)
        {
            string a = args == null || args.Length == 0 ? "" : string.Join(", ", Array.ConvertAll(args, x => x == null ? "null" : x.ToString()));
            Debug.Log("AndroidJavaClass " + m_className + "." + methodName + "(" + a + ")");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
