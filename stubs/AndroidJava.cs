// Stand-in for Unity's Android layer (AndroidJavaClass, AndroidJavaObject). There is no Java side
// here: each call is written to the log and answers a default. This is the ad and billing side,
// so nothing is ever paid and nothing calls back.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string className) { javaName = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android: " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        /// <summary>An object field gives a stand-in object; any other a default.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android: " + javaName + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + fieldName) : default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
