// Stand-in for Unity's Transform and RectTransform: hierarchy, local and world values, directions and rotations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Quaternion localRotation { get => mLocalRotation; set => mLocalRotation = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }
        public Vector3 localEulerAngles { get => mLocalRotation.eulerAngles; set => mLocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        internal Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = mLocalRotation * Vector3.Scale(mLocalScale, p) + mLocalPosition;
            return mParent == null ? v : mParent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null) p = mParent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public Transform parent { get => mParent; set => SetParent(value, true); }
        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];
        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves this object under parent (null: to the scene roots), keeping its world values when worldPositionStays.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == mParent) return;
            for (Transform p = parent; p != null; p = p.mParent) if (p == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            Detach();
            mParent = parent;
            if (parent == null) Simulation.sRoots.Add(gameObject);
            else parent.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) GameObject.Propagate(gameObject, !was);
        }

        List<Transform> Siblings()
        {
            if (mParent != null) return mParent.mChildren;
            return Simulation.sRoots.ConvertAll(g => g.transform);
        }

        public int GetSiblingIndex() => Siblings().IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (mParent == null)
            {
                Simulation.sRoots.Remove(gameObject);
                Simulation.sRoots.Insert(Math.Clamp(index, 0, Simulation.sRoots.Count), gameObject);
                return;
            }
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Math.Clamp(index, 0, mParent.mChildren.Count), this);
        }

        /// <summary>Child by name, or by path "a/b/c", inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.mChildren.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();

        internal void Detach()
        {
            if (mParent != null) mParent.mChildren.Remove(this);
            else Simulation.sRoots.Remove(gameObject);
            mParent = null;
        }

        /// <summary>Puts t in this transform's place (AddComponent&lt;RectTransform&gt; on a plain object).</summary>
        internal Transform ReplaceWith(Transform t)
        {
            t.mLocalPosition = mLocalPosition;
            t.mLocalRotation = mLocalRotation;
            t.mLocalScale = mLocalScale;
            t.mParent = mParent;
            t.mChildren = mChildren;
            foreach (Transform c in mChildren) c.mParent = t;
            if (mParent != null) mParent.mChildren[mParent.mChildren.IndexOf(this)] = t;
            gameObject.ReplaceTransform(t);
            mDestroyed = true;
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Both values are stored apart from localPosition, so setting them moves nothing, unlike
        /// Unity, where anchoredPosition and sizeDelta place the transform within its parent.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
