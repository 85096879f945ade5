// Stand-in for Unity's UnityEngine.Object: identity, destroyed-equals-null, Instantiate, Destroy, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        public static T Instantiate<T>(T original) where T : Object
        { return Engine.Clone(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        { return Engine.Clone(original, null, false, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        { return Engine.Clone(original, parent, true, true, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        { return Engine.Clone(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        { return Engine.Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root in this stub, unlike Unity, which only warns and
            // does nothing for a GameObject that is not a root.
            if (g != null) g.transform.root.gameObject.dontDestroy = true;
        }
    }
}
