// Stands in for UnityEngine.Transform (and the Space enum): local position, rotation and scale with the
// parent chain composed into world values; re-parenting keeps the world pose, as Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        // ---- local and world pose ----

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return parentTf == null ? lp : parentTf.TransformPoint(lp); }
            set { lp = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTf == null ? lr : parentTf.rotation * lr; }
            set { lr = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentTf == null ? ls : Vector3.Scale(parentTf.lossyScale, ls); } }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return lr.eulerAngles; }
            set { lr = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = lp + lr * Vector3.Scale(ls, point);
            return parentTf == null ? p : parentTf.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTf == null ? point : parentTf.InverseTransformPoint(point);
            return DivideScale(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        static Vector3 DivideScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        // ---- movement ----

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        // ---- hierarchy ----

        /// <summary>Moves this under the parent (null: to the root), keeping the world pose.</summary>
        public Transform parent
        {
            get { return parentTf; }
            set
            {
                Transform parent = IsAlive(value) ? value : null;
                if (ReferenceEquals(parent, parentTf)) return;
                for (Transform t = parent; t != null; t = t.parentTf)
                {
                    if (ReferenceEquals(t, this))
                    {
                        Debug.LogError("Cannot make " + name + " a child of itself or of one of its children");
                        return;
                    }
                }
                Vector3 wp = position;
                Quaternion wr = rotation;
                Vector3 wsc = lossyScale;
                AttachTo(parent);
                position = wp;
                rotation = wr;
                ls = parent == null ? wsc : DivideScale(wsc, parent.lossyScale);
                Engine.Sync(go);
            }
        }

        /// <summary>Re-links without touching the local values or running messages.</summary>
        internal void AttachTo(Transform parent)
        {
            if (parentTf != null) parentTf.children.Remove(this);
            parentTf = parent;
            if (parent != null) parent.children.Add(this);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTf != null) t = t.parentTf;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name, or a descendant by a path such as "a/b".</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        /// <summary>Enumerates a copy of the children, so the loop may re-parent or destroy them.</summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
