// Stand-in for the Unity engine: the Java bridge; off Android every call does nothing and returns the default (a Java object: another plain one).
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Plain<ReturnType>();
        public void CallStatic(string methodName, params object[] args) { }
        public FieldType Get<FieldType>(string fieldName) => Plain<FieldType>();
        public FieldType GetStatic<FieldType>(string fieldName) => Plain<FieldType>();
        public void Dispose() { }

        static T Plain<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
