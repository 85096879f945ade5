// Small helpers the scene builders share: objects, UI pieces, colliders and blank art.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Static helpers the scene builders import with using static.
/// </summary>
static class Kit
{
    // A world object at a local position under parent (or at the world position without one).
    public static GameObject Go(string name, GameObject parent = null, Vector3 pos = default(Vector3), bool active = true)
    {
        var g = new GameObject(name);
        // Parenting keeps the local values, then pos is set as the local position. With no parent,
        // that local position is also the world position.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = pos;
        // Deactivation happens only after parenting.
        if (!active) g.SetActive(false);
        return g;
    }

    public static GameObject Go(string name, GameObject parent, float x, float y, float z, bool active = true)
    {
        return Go(name, parent, new Vector3(x, y, z), active);
    }

    public static GameObject Tagged(GameObject g, string tag) { g.tag = tag; return g; }

    /// <summary>
    /// With no center given, the box is centred on the object.
    /// </summary>
    public static BoxCollider Box(GameObject g, Vector3 size, bool trigger, Vector3 center = default(Vector3))
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.center = center;
        b.isTrigger = trigger;
        return b;
    }

    public static BoxCollider Box(GameObject g, float size, bool trigger) { return Box(g, Vector3.one * size, trigger); }

    /// <summary>
    /// Kinematic and without gravity, so the body moves only when code moves it.
    /// </summary>
    public static Rigidbody Body(GameObject g)
    {
        var r = g.AddComponent<Rigidbody>();
        r.isKinematic = true;
        r.useGravity = false;
        return r;
    }

    public static Renderer Look(GameObject g, string material)
    {
        var r = g.AddComponent<Renderer>();
        r.material = Mat(material);
        return r;
    }

    // ---------------------------------------------------------------- UI

    public static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // UI objects get a RectTransform from the start.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent, bool active = true)
    {
        var i = Ui(name, parent, active).AddComponent<Image>();
        // The sprite takes the object's name.
        i.sprite = Sprite(name);
        return i;
    }

    public static Button Btn(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        var g = Ui(name, parent, active);
        // Every button gets an Image whose sprite is named after the button.
        g.AddComponent<Image>().sprite = Sprite(name);
        var b = g.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Tgl(string name, GameObject parent, UnityAction onChange)
    {
        var g = Ui(name, parent);
        g.AddComponent<Image>();
        var t = g.AddComponent<Toggle>();
        // The new value is discarded and onChange runs on every change.
        t.onValueChanged.AddListener(on => onChange());
        return t;
    }

    public static Slider Sld(string name, GameObject parent, float max = 1f, float value = 0f, bool active = true)
    {
        // maxValue is set before value; the other way round, a value of 1000 would be clamped to
        // the default maximum of 1.
        var s = Ui(name, parent, active).AddComponent<Slider>();
        s.maxValue = max;
        s.value = value;
        return s;
    }

    // A window that zooms in and out (UIAnimations needs a CanvasGroup on a RectTransform).
    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        // A Panel gets an Image, a CanvasGroup and UIAnimations.
        var g = Ui(name, parent, active);
        g.AddComponent<Image>();
        g.AddComponent<CanvasGroup>();
        g.AddComponent<UIAnimations>();
        return g;
    }

    // A button that hides the window it closes.
    public static Button Close(string name, GameObject parent, GameObject window)
    {
        // The lambda captures the window, which is hidden on each click.
        return Btn(name, parent, () => window.SetActive(false));
    }

    // ---------------------------------------------------------------- blank art

    public static Sprite Sprite(string name)
    {
        // A 1x1 texture with the pivot at its centre, named for lookup.
        var s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>
    /// One sample, one channel, 44100 Hz, not streamed.
    /// </summary>
    public static AudioClip Clip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

    public static Material Mat(string name) { return new Material { name = name }; }

    /// <summary>
    /// Returns the params array as passed.
    /// </summary>
    public static T[] Arr<T>(params T[] items) { return items; }
}
