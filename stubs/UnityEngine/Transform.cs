// Stand-in for Unity's Transform and RectTransform: local values under a parent, world values through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get
            {
                Quaternion r = m_LocalRotation;
                for (Transform t = m_Parent; t != null; t = t.m_Parent) r = t.m_LocalRotation * r;
                return r;
            }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales are multiplied axis by axis here, ignoring the parents' rotations. Unity derives
        /// lossyScale from the whole world matrix, so the two differ under a rotated parent with
        /// uneven scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent) s = Vector3.Scale(s, t.m_LocalScale);
                return s;
            }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        /// <summary>
        /// Only a direct child with exactly this name is matched here, while Unity's Find also
        /// follows paths such as "a/b" down the hierarchy.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("Cannot parent a transform under its own child"); return; }
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                m_LocalScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (wasActive != m_GameObject.activeInHierarchy) Engine.HierarchyChanged(m_GameObject);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        public Vector3 TransformVector(Vector3 v)
        {
            for (Transform t = this; t != null; t = t.m_Parent) v = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, v);
            return v;
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        // A RectTransform takes this transform's place on its object (AddComponent<RectTransform>).
        internal void ReplaceWith(Transform n)
        {
            n.m_LocalPosition = m_LocalPosition; n.m_LocalRotation = m_LocalRotation; n.m_LocalScale = m_LocalScale;
            n.m_Parent = m_Parent; n.children = children;
            foreach (Transform c in children) c.m_Parent = n;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = n;
            GameObject g = m_GameObject;
            g.components.Remove(this);
            g.Attach(n);
            destroyed = true;
        }
    }

    // anchoredPosition is kept as the local x and y (anchors at the parent's pivot).
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }
}
