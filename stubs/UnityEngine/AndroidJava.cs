// Stand-in for the Unity engine: the Java bridge; off Android every call does nothing and returns the default.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public FieldType Get<FieldType>(string fieldName) => default;
        public FieldType GetStatic<FieldType>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
