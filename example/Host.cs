// The host: registers the six scenes, starts at Preload and turns a player's commands into input
// (a touch through the camera, a press on a button or toggle, a drag, a key) and frames, and `show`
// into lines of what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static entry point for the player: Start sets the game up once, then each input line goes
/// through Command and comes back as the text to print.
/// </summary>
public static class Host
{
    /// <summary>
    /// Index into Debug.Messages of the first console line not yet reported by Show. Start sets it
    /// to zero, and Show moves it forward.
    /// </summary>
    static int logged;

    /// <summary>
    /// Resets the engine on the data folder and registers the six scene builders by name. It then
    /// loads Preload and runs one frame, so the first command already sees that scene. Setting
    /// logged to zero means the first show lists the console from the start.
    /// </summary>
    public static void Start(string dataPath)
    {
        Engine.Reset(dataPath);
        Engine.RegisterScene("Preload", PreloadScene.Build);
        Engine.RegisterScene("Main", MainScene.Build);
        Engine.RegisterScene("UI", UIScene.Build);
        Engine.RegisterScene("Meadow", Islands.BuildMeadow);
        Engine.RegisterScene("Candy Island", Islands.BuildCandy);
        Engine.RegisterScene("Mini Island", Islands.BuildMini);
        logged = 0;
        SceneManager.LoadScene("Preload");
        Engine.Step();
    }

    public static string Command(string line)
    {
        // A null line counts as empty. The verb is the text before the first space and the
        // argument is the trimmed rest, so "tap Gem(Clone)" gives verb "tap" and arg "Gem(Clone)".
        line = (line ?? "").Trim();
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        // Only the verb is matched without regard to case. The argument keeps its case because
        // object names are compared exactly.
        switch (verb.ToLowerInvariant())
        {
            // A blank line prints nothing and lets no frame pass.
            case "": return "";
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse the same on every machine locale. If the
                // number can't be parsed, the usage line is returned and no time runs.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "? wait SECONDS\n";
                Engine.Run(seconds);
                return "";
            case "tap": return Tap(arg);
            case "press": return Press(arg);
            case "drag":
                // The number is split off at the last space, so a name may contain spaces. "drag
                // Big Slider -20" gives the name "Big Slider" and dx -20.
                int cut = arg.LastIndexOf(' ');
                float dx;
                if (cut < 0 || !float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out dx))
                    return "? drag NAME DX\n";
                return Drag(arg.Substring(0, cut).Trim(), dx);
            case "key":
                // Escape is the only key accepted. It is pressed and then one frame runs so the
                // game can read it.
                if (arg.ToLowerInvariant() != "escape") return "? key escape\n";
                Input.PressKey(KeyCode.Escape);
                Engine.Step();
                return "";
            case "show": return Show();
            case "quit":
                Application.Quit();
                return "";
            // An unknown verb echoes the whole trimmed line after "? ".
            default: return "? " + line + "\n";
        }
    }

    // ---------------------------------------------------------------- input

    // A touch on a world object: the finger goes down where the camera sees it, stays three frames, lifts.
    static string Tap(string name)
    {
        // Takes the first active object with that exact name, whatever components it has.
        GameObject g = Find(name, o => true);
        if (g == null) return Missing(name);
        Camera cam = Camera.main;
        if (cam == null) return "no camera\n";
        Vector3 at = cam.WorldToScreenPoint(g.transform.position);
        // The touch is marked as not over the UI. The finger is held down for three frames, then
        // lifted, then twelve more frames run.
        EventSystem.current.PointerOverUI = false;
        Input.SetMouse(at, true);
        Steps(3);
        Input.SetMouse(at, false);
        Steps(12);
        return "";
    }

    // A press on a button or toggle (or the one inside the object named), over the UI.
    static string Press(string name)
    {
        // First tries an active object of that name that is itself a button or toggle. Failing
        // that, it looks at the direct active children of the named object, and only one level
        // down.
        GameObject g = Find(name, o => o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null);
        if (g == null)
        {
            GameObject holder = Find(name, o => true);
            if (holder != null) g = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.transform.parent == holder.transform
                && (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null));
        }
        if (g == null) return Missing(name);
        // If an object has both a Button and a Toggle, the Button is used.
        Selectable s = (Selectable)g.GetComponent<Button>() ?? g.GetComponent<Toggle>();
        // The click is sent even when the control is not interactable; only the returned text
        // reports that state.
        string said = s.interactable ? "" : name + " is not interactable\n";
        // The pointer counts as over the UI for the click and the fifteen frames after it, then
        // the flag is cleared.
        EventSystem.current.PointerOverUI = true;
        // As Unity's event system, a handler's exception is logged and the game goes on.
        try { ((IPointerClickHandler)s).OnPointerClick(new PointerEventData(EventSystem.current)); }
        catch (Exception e) { Debug.LogException(e); }
        Steps(15);
        EventSystem.current.PointerOverUI = false;
        return said;
    }

    // A finger put down on a UI object, moved DX pixels sideways over ten frames, held, lifted.
    static string Drag(string name, float dx)
    {
        // The target must carry at least one IPointerDownHandler. The same PointerEventData goes
        // to every down handler and later to every up handler.
        GameObject g = Find(name, o => o.GetComponent<IPointerDownHandler>() != null);
        if (g == null) return Missing(name);
        var data = new PointerEventData(EventSystem.current);
        // The drag moves along x only, starting from the object's transform position.
        Vector3 from = g.transform.position, to = from + new Vector3(dx, 0, 0);
        EventSystem.current.PointerOverUI = true;
        Input.SetMouse(from, true);
        foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        Engine.Step();
        // The fraction i/10 runs from 0.1 to 1, so the last move lands exactly on the end point.
        // With dx 40, each frame moves the finger 4 pixels.
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Engine.Step();
        }
        // Two extra frames are held at the end point before lifting.
        Engine.Step();
        Engine.Step();
        Input.SetMouse(to, false);
        // The Unity null check skips the up handlers if the object was destroyed during the drag
        // frames.
        if (g) foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        for (int i = 0; i < 30; i++) Engine.Step();
        EventSystem.current.PointerOverUI = false;
        return "";
    }

    // A finger is not faster than a quarter of a second from one thing to the next.
    static void Steps(int frames)
    {
        // Runs up to the given number of frames but stops early once the engine is quitting.
        for (int i = 0; i < frames && !Engine.Quitting; i++) Engine.Step();
    }

    static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        // The name must match exactly and the object must be active in the hierarchy before the
        // extra test is applied. The first match in Engine.Objects order wins.
        return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && fits(o));
    }

    static string Missing(string name)
    {
        // Separates a name that exists but is inactive ("is not shown") from one that isn't there
        // at all ("no NAME").
        bool hidden = Engine.Objects.Any(o => o.name == name);
        return hidden ? name + " is not shown\n" : "no " + name + "\n";
    }

    // ---------------------------------------------------------------- show

    // The island, each active Text, Slider and Toggle, the buttons one can press, the GUI labels, the sounds and the console lines since the last show.
    static string Show()
    {
        var sb = new StringBuilder();
        // An island counts as loaded when a root object bears its name. The current skybox's name
        // is shown with it, or "none".
        foreach (string island in new[] { "Meadow", "Candy Island", "Mini Island" })
            if (Engine.Objects.Any(o => o.name == island && o.transform.parent == null))
                sb.Append("island: ").Append(island).Append(" (skybox ").Append(RenderSettings.skybox ? RenderSettings.skybox.name : "none").Append(")\n");
        var buttons = new List<string>();
        var tiles = new List<string>();
        int gems = 0;
        BuildRange disc = null;
        foreach (GameObject g in Engine.Objects)
        {
            // This runs before the skip of inactive objects, so the first BuildRange found is kept
            // even if its object is hidden.
            if (disc == null) disc = g.GetComponent<BuildRange>();
            if (!g.activeInHierarchy) continue;
            Button bt = g.GetComponent<Button>();
            // Every active button is listed, and one that is not interactable gets "(off)".
            if (bt != null) buttons.Add(g.name + (bt.interactable ? "" : "(off)"));
            Text t = g.GetComponent<Text>();
            // A disabled Text is skipped. Line breaks become " / ", so "A\nB" shows as "A / B".
            if (t != null && t.enabled) sb.Append(g.name).Append(": ").Append(t.text.Replace("\n", " / ").Trim()).Append('\n');
            Slider s = g.GetComponent<Slider>();
            // Up to two decimals are shown, so 12.5 reads "12.5" and 30 reads "30".
            if (s != null) sb.Append(g.name).Append(" = ").Append(s.value.ToString("0.##", CultureInfo.InvariantCulture)).Append('\n');
            Toggle tg = g.GetComponent<Toggle>();
            if (tg != null) sb.Append(g.name).Append(tg.isOn ? " [on]" : " [off]").Append('\n');
            if (g.CompareTag("Gem")) gems++;
            Tile tile = g.GetComponent<Tile>();
            // Only tiles with a parent are listed. A tower counts only as a TowerMain on the
            // tile's first child, giving entries such as "Tile3 (Turret 2)".
            if (tile == null || g.transform.parent == null) continue;
            TowerMain tower = g.transform.childCount > 0 ? g.transform.GetChild(0).GetComponent<TowerMain>() : null;
            tiles.Add(g.name + (tower != null ? " (" + tower.TowerName + " " + tower.level + ")" : tile.buildable ? "" : " (not buildable)"));
        }
        // The disc is shown only while it is active and its y is under 100. Any colour other than
        // red, blue or yellow is called "white".
        if (disc != null && disc.gameObject.activeInHierarchy && disc.transform.position.y < 100)
            sb.Append("range disc: ").Append(disc.RangeColor == Color.red ? "red" : disc.RangeColor == Color.blue ? "blue" : disc.RangeColor == Color.yellow ? "yellow" : "white").Append('\n');
        if (tiles.Count > 0) sb.Append("tiles: ").Append(string.Join(", ", tiles)).Append('\n');
        if (gems > 0) sb.Append("gems to collect: ").Append(gems).Append(" (tap Gem(Clone))\n");
        if (buttons.Count > 0) sb.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
        foreach (string label in GUI.Drawn) sb.Append("GUI: ").Append(label).Append('\n');
        var counts = new Dictionary<string, int>();
        var order = new List<string>();
        // Counts repeats while keeping the order clips were first heard. Played [a, b, a] prints
        // "sound: a x2" and then "sound: b".
        foreach (string clip in AudioSource.Played)
        {
            if (!counts.ContainsKey(clip)) { counts[clip] = 0; order.Add(clip); }
            counts[clip]++;
        }
        // A paused listener (all sounds off) is not heard.
        if (!AudioListener.pause) foreach (string clip in order) sb.Append("sound: ").Append(clip).Append(counts[clip] > 1 ? " x" + counts[clip] : "").Append('\n');
        // The played list is cleared even while the listener is paused, so those sounds are
        // dropped rather than reported at a later show.
        AudioSource.Played.Clear();
        // If the console list has become shorter than logged, reporting starts again from its
        // first line.
        if (logged > Debug.Messages.Count) logged = 0;
        // Each new console line is appended and logged moves past it, so the next show lists only
        // newer lines.
        for (; logged < Debug.Messages.Count; logged++) sb.Append("log: ").Append(Debug.Messages[logged]).Append('\n');
        return sb.ToString();
    }
}
