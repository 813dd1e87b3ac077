// Stands in for UnityEngine.Object: the base of everything the engine owns. A destroyed object compares
// equal to null (==, != and the bool conversion), as in Unity; Instantiate, Destroy and the
// FindObjectOfType searches hand on to the Engine driver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        internal int instanceId = ++lastId;
        internal bool destroyed;
        internal bool dying;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return instanceId; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }

        /// <summary>A real null on one side equals a destroyed object on the other; two live objects are equal only when they are the same one.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !IsAlive(b);
            if ((object)b == null) return !IsAlive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        /// <summary>A copy of a plain object (texture, material...) with a fresh id.</summary>
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++lastId;
            copy.destroyed = false;
            copy.dying = false;
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        /// <summary>Destroys at the end of the frame, or once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = Engine.FindObjects(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
            return result;
        }
    }
}
