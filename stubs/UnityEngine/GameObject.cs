// Stand-in for Unity's GameObject: name, tag, active state, components and the tag/name searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true, isAsset, dontDestroy, inPending;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete("use activeSelf / activeInHierarchy / SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) Engine.HierarchyChanged(this);
        }

        /// <summary>
        /// An undefined tag simply gives false in this stub, unlike Unity, which reports an error
        /// for a tag missing from the tag list.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform tr) { m_Transform = tr; components.Insert(0, tr); return; }
            components.Add(c);
            Engine.Attached(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.ComponentAdded(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < components.Count; i++) if (components[i] is T t && !components[i].destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            for (int i = 0; i < components.Count; i++) if (type.IsInstanceOfType(components[i]) && !components[i].destroyed) return components[i];
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform.children)
            {
                found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in m_Transform.children) child.m_GameObject.CollectInChildren(list, includeInactive);
        }
        /// <summary>
        /// This stub checks no active state on the way up, unlike Unity, whose
        /// GetComponentInParent&lt;T&gt;() returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal bool Findable { get { return !destroyed && !isAsset && activeInHierarchy; } }

        /// <summary>
        /// The whole name is compared as one string in this stub, unlike Unity, which reads a name
        /// containing '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects) if (g.name == name && g.Findable) return g;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            List<GameObject> all = Engine.objects;
            for (int i = 0; i < all.Count; i++) if (all[i].tag == tag && all[i].Findable) return all[i];
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            List<GameObject> all = Engine.objects;
            for (int i = 0; i < all.Count; i++) if (all[i].tag == tag && all[i].Findable) list.Add(all[i]);
            return list.ToArray();
        }
    }
}
