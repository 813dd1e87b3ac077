// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass). There is no Java here: the
// billing plugin's class answers with the stand-in in stubs/Android/BillingPlugin.cs; any other class or
// object logs each call and returns the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public virtual void Call(string methodName, params object[] args)
        {
            Debug.Log("[java] " + className + "." + methodName + "(" + string.Join(", ", args) + ") -> nothing");
        }

        public virtual T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("[java] " + className + "." + methodName + "(" + string.Join(", ", args) + ") -> default");
            return default(T);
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

        public override T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == global::Android.BillingPlugin.ClassName && methodName == "getInstance" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)global::Android.BillingPlugin.Instance;
            }
            return base.CallStatic<T>(methodName, args);
        }
    }
}
