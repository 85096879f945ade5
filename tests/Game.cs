// Test helper: a fresh game in a fresh data folder, played through the host's own scenes and commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game : IDisposable
{
    public readonly string Data;

    public Game()
    {
        Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Host.Start(Data);
    }

    // Launch again on the same data folder, as a player reopening the game.
    public void Relaunch()
    {
        Host.Start(Data);
    }

    // Player commands, one a line; returns what they printed.
    public string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Host.Command));
    }

    public static GameObject Obj(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Obj(name).GetComponent<T>();
    }

    public static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    public static bool Shown(string name)
    {
        return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);
    }

    public static int Coins => ES2.Load<int>("coinsdata.es");
    public static int Gems => ES2.Load<int>("gemsdata.es");

    public void Dispose()
    {
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
