// Not Unity API: the stand-in for what the Unity player does (frame loop, messages, coroutines, triggers, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static List<GameObject> pending = new List<GameObject>();
        static int deferDepth;
        static double time;
        internal static string activeScene = "";

        public static bool Quitting { get; private set; }

        public static IEnumerable<GameObject> Objects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject g in objects) if (!g.destroyed && !g.isAsset) list.Add(g);
                return list;
            }
        }

        public static void Reset(string dataPath)
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            behaviours.Clear(); colliders.Clear(); cameras.Clear(); coroutines.Clear();
            scenes.Clear(); loads.Clear(); doomed.Clear(); pending.Clear();
            pairs.Clear(); lastPairs.Clear();
            deferDepth = 0; time = 0; step = 0;
            activeScene = "";
            Quitting = false;
            Time.time = 0; Time.deltaTime = 0; Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1f;
            Time.fixedDeltaTime = FrameTime;
            Input.Reset();
            // Seeds Random with a fixed value on every reset, so runs repeat; the Unity player
            // seeds it differently on each launch.
            Random.InitState(12345);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            PlayerPrefs.Load();
            Debug.Messages.Clear();
            PeripheralState.Reset();
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        public static GameObject Prefab(GameObject root)
        {
            MarkAsset(root);
            return root;
        }
        static void MarkAsset(GameObject g)
        {
            g.isAsset = true;
            foreach (Component c in g.components)
                if (c is MonoBehaviour mb) { mb.onEnabled = false; StopCoroutines(mb, null, null); }
            foreach (Transform t in g.transform.children) MarkAsset(t.m_GameObject);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames && !Quitting; i++) Step();
        }

        public static void Step()
        {
            float dt = FrameTime * Time.timeScale;
            time += dt;
            Time.frameCount++;
            Time.time = (float)time;
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = FrameTime;
            // Unity keeps fixedDeltaTime as a fixed, unscaled setting and may run FixedUpdate
            // several times or not at all in one frame; here FixedUpdate runs once per frame with
            // the scaled frame time.
            Time.fixedDeltaTime = dt;
            Input.BeginFrame();

            int n = behaviours.Count;
            for (int i = 0; i < n; i++) if (behaviours[i].onEnabled && !behaviours[i].started) CallStart(behaviours[i]);
            if (dt > 0)
            {
                Broadcast(Msg.FixedUpdate);
                TriggerPass();
            }
            Broadcast(Msg.Update);
            Broadcast(Msg.LateUpdate);
            // Coroutines resume after LateUpdate here; in Unity, those yielding null or
            // WaitForSeconds resume after Update and before LateUpdate.
            RunCoroutines();
            GUI.Drawn.Clear();
            // OnGUI is sent once per frame; Unity sends it once for each GUI event, at least for
            // layout and repaint.
            Broadcast(Msg.OnGUI);
            EndOfFrame();
        }

        // ---------------------------------------------------------------- messages

        internal enum Msg { Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDestroy, OnApplicationQuit, OnTriggerEnter, OnTriggerStay, OnTriggerExit, Count }

        internal sealed class Messages
        {
            internal readonly MethodInfo[] m = new MethodInfo[(int)Msg.Count];
        }

        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        static readonly object[] oneArg = new object[1];

        static Messages MessagesOf(Type type)
        {
            if (messageCache.TryGetValue(type, out Messages ms)) return ms;
            ms = new Messages();
            for (int i = 0; i < (int)Msg.Count; i++)
            {
                Type[] args = i >= (int)Msg.OnTriggerEnter ? new[] { typeof(Collider) } : Type.EmptyTypes;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && ms.m[i] == null; t = t.BaseType)
                    ms.m[i] = t.GetMethod(((Msg)i).ToString(), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            }
            messageCache[type] = ms;
            return ms;
        }

        static void Call(MonoBehaviour b, Msg msg, object arg = null)
        {
            MethodInfo m = b.msgs.m[(int)msg];
            if (m == null) return;
            object[] args = null;
            if (arg != null) { args = oneArg; args[0] = arg; }
            object result;
            try { result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return; }
            finally { if (args != null) args[0] = null; }
            // Any message method that returns an IEnumerator becomes a coroutine here; Unity
            // accepts this only for Start and a few event messages and reports an error for Update
            // or Awake.
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        static void CallStart(MonoBehaviour b)
        {
            b.started = true;
            Call(b, Msg.Start);
        }

        static void Broadcast(Msg msg)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.onEnabled || b.msgs.m[(int)msg] == null && b.started) continue;
                if (!b.started) { CallStart(b); if (!b.onEnabled) continue; }
                Call(b, msg);
            }
        }

        internal static void Quit()
        {
            if (Quitting) return;
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awoken && !b.destroyed && !b.m_GameObject.isAsset) Call(b, Msg.OnApplicationQuit);
            }
            // Only OnApplicationQuit is sent; Unity then also sends OnDisable and OnDestroy to the
            // remaining behaviours.
            Quitting = true;
        }

        // ---------------------------------------------------------------- life cycle

        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour mb) { mb.msgs = MessagesOf(mb.GetType()); behaviours.Add(mb); }
            else if (c is Collider col) colliders.Add(col);
            else if (c is Camera cam) cameras.Add(cam);
        }

        internal static void ComponentAdded(MonoBehaviour mb)
        {
            if (deferDepth > 0) Pend(mb.m_GameObject);
            else Refresh(mb, !mb.m_GameObject.isAsset && mb.m_GameObject.activeInHierarchy);
        }

        internal static void HierarchyChanged(GameObject g)
        {
            if (deferDepth > 0) Pend(g);
            else RefreshTree(g);
        }

        static void Pend(GameObject g)
        {
            if (g.inPending) return;
            g.inPending = true;
            pending.Add(g);
        }

        static void BeginDefer() { deferDepth++; }
        static void EndDefer()
        {
            if (--deferDepth > 0) return;
            while (pending.Count > 0)
            {
                GameObject[] list = pending.ToArray();
                pending.Clear();
                foreach (GameObject g in list) g.inPending = false;
                foreach (GameObject g in list) RefreshTree(g);
            }
        }

        static void RefreshTree(GameObject g)
        {
            if (g.destroyed) return;
            bool act = !g.isAsset && g.activeInHierarchy;
            List<Component> cs = g.components;
            for (int i = 0; i < cs.Count; i++)
            {
                if (cs[i] is MonoBehaviour mb) Refresh(mb, act);
                else if (!act && cs[i] is Collider col) col.epoch++;
            }
            List<Transform> ch = g.m_Transform.children;
            for (int i = 0; i < ch.Count; i++) RefreshTree(ch[i].m_GameObject);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object; deactivation ends its coroutines.
        static void Refresh(MonoBehaviour mb, bool act)
        {
            if (mb.destroyed) return;
            if (!act)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, Msg.OnDisable); }
                if (mb.running > 0) StopCoroutines(mb, null, null);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Msg.Awake);
                if (mb.destroyed || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, Msg.OnEnable); }
            else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, Msg.OnDisable); }
        }

        internal static bool Live(Collider c)
        {
            return !c.destroyed && c.enabled && !c.m_GameObject.isAsset && c.m_GameObject.activeInHierarchy;
        }

        // ---------------------------------------------------------------- destroy, scenes

        internal static void QueueDestroy(Object obj, float delay)
        {
            if ((object)obj == null) return;
            doomed.Add((obj, time + delay * 1.0));
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].at > time + 1e-6) continue;
                Object o = doomed[i].obj;
                doomed.RemoveAt(i--);
                DestroyNow(o);
            }
            if (loads.Count > 0)
            {
                var now = loads.ToArray();
                loads.Clear();
                foreach (var l in now) Load(l.name, l.mode, l.op);
            }
            Compact();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                Transform p = g.m_Transform.m_Parent;
                if (p != null) p.children.Remove(g.m_Transform);
                g.m_Transform.m_Parent = null;
                DestroyTree(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Refresh(mb, false); if (mb.awoken) Call(mb, Msg.OnDestroy); }
                c.destroyed = true;
                c.m_GameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components)
                if (c is MonoBehaviour mb && !mb.destroyed) { Refresh(mb, false); if (mb.awoken) Call(mb, Msg.OnDestroy); }
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform t in g.m_Transform.children.ToArray()) DestroyTree(t.m_GameObject);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            loads.Add((name, mode, op));
            return op;
        }

        static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && !g.isAsset && g.m_Transform.m_Parent == null && !g.dontDestroy) DestroyNow(g);
                activeScene = name;
                Compact();
            }
            BeginDefer();
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndDefer(); }
            op.isDone = true;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner, startFrame = Time.frameCount };
            owner.running++;
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Finish(c); return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
        }

        static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            c.owner.running--;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (which == null && routine == null || c == (object)which || c.routine == routine)) Finish(c);
        }

        static void RunCoroutines()
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = coroutines[i];
                if (c.done || c.startFrame == Time.frameCount) continue;
                if (c.owner.destroyed || !c.owner.m_GameObject.activeInHierarchy) { Finish(c); continue; }
                object w = c.wait;
                if (w is WaitForSeconds && c.until > time + 1e-6) continue;
                if (w is Coroutine other && !other.done) continue;
                if (w is AsyncOperation op && !op.isDone) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- instantiate

        internal static T Clone<T>(T original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot) where T : Object
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                // A non-GameObject, non-component object is copied field by field, so reference
                // fields stay shared and unserialised fields are copied too; Unity's Instantiate
                // copies only serialised data and gives nested serialisable objects their own
                // copies.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.id = new Object().id;
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            BeginDefer();
            try
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject root = CloneTree(src, map);
                foreach (var kv in map)
                    if (kv.Key is Component c) CopyFields(c, kv.Value, map);
                root.name = src.name + "(Clone)";
                Transform rt = root.m_Transform, st = src.m_Transform;
                if (parent != null) rt.SetParent(parent, false);
                if (hasPose) { rt.position = pos; rt.rotation = rot; }
                else if (parent == null || worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }
                Pend(root);
                return (T)map[original];
            }
            finally { EndDefer(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.m_Transform is RectTransform);
            g.tag = src.tag;
            g.layer = src.layer;
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.m_Transform.children)
            {
                GameObject cg = CloneTree(child.m_GameObject, map);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.children.Add(cg.m_Transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Unity's serialisation rule: public or [SerializeField], not [NonSerialized], static, readonly or unserialisable.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            fs = list.ToArray();
            fieldCache[type] = fs;
            return fs;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            // Nested collections such as an array of arrays or a list of lists pass this check;
            // Unity's serialiser skips fields of those types.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Every struct counts as serialisable here; Unity serialises only its own built-in
            // structs and those marked [Serializable].
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field stays null; Unity's serialiser turns a null field of a serialisable
            // plain class into a new default instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            object n = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, n, map);
            return n;
        }
    }
}
