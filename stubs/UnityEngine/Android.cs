// Stand-in for the Unity engine: AndroidJavaClass and AndroidJavaObject, reaching the activity stand-in by reflection.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string name, object[] args)
        {
            // This takes the first public method with that name and number of arguments and
            // ignores their types, while Unity finds the Java method by its signature through JNI.
            var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name);
            return m.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        string className;
        public AndroidJavaClass(string className) : base(null) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject(new AndroidActivity());
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }
}
