// Not Unity API: the stand-in for Unity's trigger messages (OnTriggerEnter/Stay/Exit), run each physics step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        struct Pair { public Collider a, b; public int ea, eb; }
        struct Event { public Collider a, b; public Msg msg; }

        static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>(), lastPairs = new Dictionary<long, Pair>();
        static readonly List<Collider> live = new List<Collider>();
        static readonly List<Event> events = new List<Event>();
        static int step;

        /// <summary>
        /// Overlap is judged here only by axis-aligned bounds, and neither collider needs a
        /// Rigidbody. Unity tests the real collider shapes and sends trigger messages only when one
        /// of the pair has a Rigidbody.
        /// </summary>
        static void TriggerPass()
        {
            step++;
            live.Clear();
            foreach (Collider c in colliders)
            {
                if (!Live(c)) continue;
                c.stamp = step;
                Bounds bb = c.bounds;
                Vector3 mn = bb.min, mx = bb.max;
                c.x0 = mn.x; c.y0 = mn.y; c.z0 = mn.z; c.x1 = mx.x; c.y1 = mx.y; c.z1 = mx.z;
                c.body = c.attachedRigidbody;
                live.Add(c);
            }
            var tmp = lastPairs; lastPairs = pairs; pairs = tmp;
            pairs.Clear();
            events.Clear();
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                Collider a = live[i];
                bool at = a.isTrigger;
                float ax0 = a.x0, ay0 = a.y0, az0 = a.z0, ax1 = a.x1, ay1 = a.y1, az1 = a.z1;
                for (int j = i + 1; j < n; j++)
                {
                    Collider b = live[j];
                    if (!at && !b.isTrigger) continue;
                    if (ax0 >= b.x1 || ax1 <= b.x0 || az0 >= b.z1 || az1 <= b.z0 || ay0 >= b.y1 || ay1 <= b.y0) continue;
                    if (a.body != null && (object)a.body == b.body) continue;
                    Collider x = a.id < b.id ? a : b, y = a.id < b.id ? b : a;
                    long key = ((long)x.id << 32) | (uint)y.id;
                    var p = new Pair { a = x, b = y, ea = x.epoch, eb = y.epoch };
                    pairs[key] = p;
                    bool known = lastPairs.TryGetValue(key, out Pair old) && old.ea == p.ea && old.eb == p.eb;
                    events.Add(new Event { a = x, b = y, msg = known ? Msg.OnTriggerStay : Msg.OnTriggerEnter });
                }
            }
            foreach (var kv in lastPairs)
            {
                Pair p = kv.Value;
                if (pairs.ContainsKey(kv.Key)) continue;
                if (p.a.stamp != step || p.b.stamp != step || p.a.epoch != p.ea || p.b.epoch != p.eb) continue;
                events.Add(new Event { a = p.a, b = p.b, msg = Msg.OnTriggerExit });
            }
            for (int i = 0; i < events.Count; i++)
            {
                Event e = events[i];
                if (!Live(e.a) || !Live(e.b)) continue;
                SendTrigger(e.a, e.b, e.msg);
                if (Live(e.a) && Live(e.b)) SendTrigger(e.b, e.a, e.msg);
            }
        }

        static void SendTrigger(Collider to, Collider other, Msg msg)
        {
            GameObject g = to.m_GameObject;
            SendTo(g, other, msg);
            Rigidbody rb = to.body;
            if (rb != null && rb.m_GameObject != g && !rb.destroyed) SendTo(rb.m_GameObject, other, msg);
        }

        static void SendTo(GameObject g, Collider other, Msg msg)
        {
            List<Component> cs = g.components;
            for (int i = 0; i < cs.Count; i++)
                if (cs[i] is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.msgs.m[(int)msg] != null) Call(mb, msg, other);
        }
    }
}
