// Stands in for UnityEngine.Transform: parent chain, local and world position/rotation/scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentT is not null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.Live;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != go.Live) Engine.ActivationChanged(go, !was);
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? w : parentT.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT is not null) p = parentT.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        // "A/B" walks the children by name; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }
}
