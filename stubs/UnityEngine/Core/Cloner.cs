// Part of the Unity stand-in's Object.Instantiate: copies a whole GameObject tree (or a component's
// tree, answering the matching component), remapping every reference into the copied tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Fields are copied as Unity copies serialized data, over every access level and base class:
    /// an Object reference into the source tree becomes the matching copy, others stay as they are;
    /// arrays and List&lt;&gt; become new ones with their elements copied the same way; plain
    /// [Serializable] classes are copied deeply, so copies share no mutable state; values are copied.
    /// Fields of other types (dictionaries, delegates, other classes) keep what the copy's
    /// constructor gave them, or the source's reference when the constructor left them null.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static object Create(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.defer++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = place ? position : source.transform.position;
                root.transform.localRotation = place ? rotation : source.transform.rotation;
                root.transform.localScale = source.transform.localScale;
                Dictionary<object, object> copied = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map, copied);
                }
            }
            finally { Engine.defer--; }
            Engine.Sync(root);
            return ReferenceEquals(original, source) ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Create(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                CopyTree(child.go, map).transform.AttachTo(copy.transform);
            }
            return copy;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map, Dictionary<object, object> copied)
        {
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
                CopyDeclaredFields(t, from, to, map, copied, 0);
            Behaviour b = from as Behaviour;
            if (b != null) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        static void CopyDeclaredFields(Type t, object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> copied, int depth)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Readonly fields of a shaped type are copied too, while Unity's serializer skips
                // readonly fields.
                if (f.IsLiteral || f.IsNotSerialized) continue;
                object value = f.GetValue(from);
                if (IsShaped(f.FieldType)) f.SetValue(to, CopyValue(value, map, copied, depth + 1));
                else if (f.GetValue(to) == null && value != null) f.SetValue(to, value);
            }
        }

        /// <summary>Types Unity would serialize: values, strings, Objects, [Serializable] classes, and arrays or lists.</summary>
        static bool IsShaped(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1;
            // A list or array whose elements are themselves lists or arrays is copied in full
            // here, while Unity's serializer does not handle such nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return IsPlainSerializable(t);
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> copied, int depth)
        {
            // A null plain-class field stays null in the copy, while Unity's serializer gives such
            // a field a new default instance.
            if (value == null) return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            object done;
            // Fields that hold one plain object share one copy here and cycles survive, while
            // Unity's serializer gives each field its own copy.
            if (copied.TryGetValue(value, out done)) return done;
            if (depth > 10) return value;

            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                copied[value] = copy;
                Type e = t.GetElementType();
                if (!e.IsValueType && e != typeof(string))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, copied, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t, list.Count);
                copied[value] = copy;
                foreach (object item in list) copy.Add(CopyValue(item, map, copied, depth + 1));
                return copy;
            }
            if (IsPlainSerializable(t))
            {
                object copy = Create(t);
                copied[value] = copy;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    CopyDeclaredFields(b, value, copy, map, copied, depth);
                return copy;
            }
            return value;
        }
    }
}
