// Stand-in for Unity's Component, Behaviour and MonoBehaviour (messages are sent by Engine).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        /// <summary>
        /// Unity components always belong to a GameObject, while here a component without one keeps
        /// and reports its own name.
        /// </summary>
        public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; } }
        public bool CompareTag(string t) { return m_GameObject.tag == t; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null) Engine.ComponentAdded(mb);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;
        [NonSerialized] internal int running;
        [NonSerialized] internal Engine.Messages msgs;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
    }

    public class YieldInstruction { }

    /// <summary>
    /// Unity's Coroutine exposes no members; these internal fields keep the routine's state for
    /// Engine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal double until;
        internal int startFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
