// The Main scene: camera, the game's managers (GlobalScript, EnemyWaves, build, Money, Sounds,
// Notifications, the save manager), the enemy pool, the particle pools, the build previews and the HUD.
using System.Reflection;
using UnityEngine;
using static Kit;

/// <summary>
/// MainScene wires the scene in one fixed order: Prefabs.Sounds and the bubble prefab are set
/// before the gem and tower prefabs are made, because Prefabs reads both static fields while it
/// builds them.
/// </summary>
static class MainScene
{
    /// <summary>
    /// Enemy.EnemyKill checks membership in EnemyPoolObjects to choose between hiding an enemy and
    /// destroying it, so only these 40 pooled enemies are reused; any other enemy is destroyed when
    /// killed.
    /// </summary>
    public const int PoolSize = 40;

    public static void Build()
    {
        // Components are added before their references are handed out, so every field assignment
        // below points at a component that already exists.
        GameObject cam = Tagged(Go("Main Camera", null, 0, 9, -20), "MainCamera");
        // A 45 degree turn about x makes the camera look down instead of straight ahead.
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        cam.AddComponent<Camera>();
        var music = cam.AddComponent<AudioSource>();
        // Volume 0 keeps the looping music inaudible until something raises the volume.
        music.clip = Clip("BackgroundMusic"); music.loop = true; music.volume = 0;

        // Sounds: a blank clip named after each clip field.
        GameObject soundsGo = Tagged(Go("Sounds"), "Sounds");
        var source = soundsGo.AddComponent<AudioSource>();
        var sounds = soundsGo.AddComponent<Sounds>();
        sounds.AudioComponent = source;
        // GetFields() returns the public fields, so every public AudioClip field on Sounds is
        // filled with the clip of the same name, and a new clip field needs no change here.
        foreach (FieldInfo f in typeof(Sounds).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, Clip(f.Name));

        // This must come before any prefab that reads Prefabs.Sounds, such as the gem made further
        // down.
        Prefabs.Sounds = soundsGo;
        // MakeBubble stores the bubble in Prefabs.Bubble, and the Bubblegun levels built later
        // copy it into each Bubblegun.
        Prefabs.MakeBubble();
        GameObject analyticsGo = Go("GoogleAnalytics");
        // The same analytics component goes to both EnemyWaves and build.
        var analytics = analyticsGo.AddComponent<GoogleAnalyticsV4>();

        // The Hud object only collects references; it is filled step by step and then handed to
        // Hud.Make.
        var h = new Hud();
        GameObject globalGo = Tagged(Go("GlobalScript"), "GlobalScript");
        h.Global = globalGo.AddComponent<GlobalScript>();
        globalGo.AddComponent<MainScript>();
        GameObject moneyGo = Tagged(Go("Money"), "Money");
        h.Money = moneyGo.AddComponent<Money>();
        GameObject wavesGo = Go("EnemyWaves");
        h.Waves = wavesGo.AddComponent<EnemyWaves>();
        GameObject notesGo = Go("Notifications");
        h.Notes = notesGo.AddComponent<Notifications>();
        GameObject buildGo = Go("Build");
        h.Build = buildGo.AddComponent<build>();
        h.Models = buildGo.AddComponent<BuildModelUI>();
        h.Perks = buildGo.AddComponent<Perks>();
        GameObject saveGo = Tagged(Go("SaveManager"), "SaveManager");
        saveGo.AddComponent<UniqueSaveManager>().BuildScript = h.Build;
        Go("FPSDisplay").AddComponent<FPSDisplay>();
        h.Sounds = soundsGo;
        // Hud.Make runs only after every Hud field set above has been filled, including Sounds.
        Hud.Make(h);

        // GlobalScript
        GlobalScript g = h.Global;
        g.Sounds = soundsGo; g.SoundsComponent = sounds;
        g.Notifications = notesGo; g.NotificationsComponent = h.Notes;
        g.EnemyWaves = wavesGo;
        // The three skyboxes are listed in the same order as the Meadow, Candy and Mini islands of
        // the UI menu.
        g.Skybox = new[] { Mat("MeadowSkybox"), Mat("CandySkybox"), Mat("MiniSkybox") };
        // Made here because Prefabs.Sounds is already set, so the gem's Sounds field is not null.
        g.Gem = Prefabs.Gem();
        g.InGameNotifications = true;
        g.WeaponBubble = true;

        // EnemyWaves: the pool of ground enemies and the air enemy.
        EnemyWaves w = h.Waves;
        w.GlobalScript = globalGo; w.MoneyScript = h.Money; w.Sounds = soundsGo; w.googleAnalytics = analytics;
        w.SkinBaker = Go("SkinBaker", wavesGo).AddComponent<MB3_MeshBaker>();
        w.RedBaker = Go("RedBaker", wavesGo).AddComponent<MB3_MeshBaker>();
        w.ShadowBaker = Go("ShadowBaker", wavesGo).AddComponent<MB3_MeshBaker>();
        GameObject pool = Go("EnemyPool", null, 0, -20, 0);
        w.EnemyPoolObjects = new GameObject[PoolSize];
        for (int i = 0; i < PoolSize; i++)
        {
            // This makes ground enemies named Enemy1 to Enemy40, each with health 100 and speed 1.
            Enemy e = Prefabs.Enemy("Enemy" + (i + 1), false, 100, 1);
            e.transform.SetParent(pool.transform, false);
            // The pool starts with every enemy dead and inactive. Enemy.Unfreeze restores speed
            // only while the tag is "enemy", so the tag marks which enemies are live.
            e.tag = "enemyDead";
            e.gameObject.SetActive(false);
            w.EnemyPoolObjects[i] = e.gameObject;
        }
        // Enemies and EnemyPoolObjects are the same array object, so a change made through one is
        // seen through the other.
        w.Enemies = w.EnemyPoolObjects;
        // The air enemy is a prefab and is not in the pool, so Enemy.EnemyKill destroys its copies
        // instead of recycling them.
        w.SpecialEnemies = new[] { Prefabs.AirEnemy() };

        // Particle pools, found by tag ("...Active" while free).
        GameObject fx = Go("Particles", null, 0, -50, 0);
        // The pools make 8 + 4 + 4 = 16 particle objects, for example EnemyDeathParticle1 to
        // EnemyDeathParticle8, all with the tag EnemyDeathParticleActive.
        Pool(fx, "EnemyDeathParticle", 8);
        Pool(fx, "AirDeathParticle", 4);
        Pool(fx, "EnemyBubbleDeathParticle", 4);
        // Each collect effect has one tagged holder and an effect child that starts inactive.
        Go("GemCollectEffect", Tagged(Go("GemCollectParticle", fx), "GemCollectParticle"), Vector3.zero, false);
        Go("CoinCollectEffect", Tagged(Go("CoinCollectParticle", fx), "CoinCollectParticle"), Vector3.zero, false);

        // build: prefabs, previews, ranges, particles.
        build b = h.Build;
        b.GlobalScript = globalGo; b.MoneyScript = h.Money; b.googleAnalytics = analytics; b.Sounds = soundsGo;
        // Each tower kind keeps the full four-slot array from Levels, in which slot 0 is never
        // filled.
        b.Turrets = Prefabs.Levels("Turret", Prefabs.Turret);
        b.Lasers = Prefabs.Levels("Laser", Prefabs.Laser);
        b.Missiles = Prefabs.Levels("Missile", Prefabs.Missile);
        b.Freezers = Prefabs.Levels("Freezer", Prefabs.Freezer);
        b.SuperTurrets = Prefabs.Levels("SuperTurret", Prefabs.SuperTurret);
        // Only level 1 is kept for these two kinds, but levels 2 and 3 are still reached through
        // NextUpgrade.
        b.FlameThrower = Prefabs.Levels("FlameThrower", Prefabs.FlameThrower)[1];
        b.Bubblegun = Prefabs.Levels("Bubblegun", Prefabs.Bubblegun)[1];
        b.Soldier = Prefabs.Soldier();
        // BuildModels[i] is the preview model for kinds[i], so this order defines the index of
        // each preview.
        string[] kinds = { "Turret", "Laser", "Missile", "Freezer", "SuperTurret", "FlameThrower", "Bubblegun" };
        b.BuildModels = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            b.BuildModels[i] = Go(kinds[i] + "Model", null, 0, 999, 0, false);
            Look(b.BuildModels[i], kinds[i]);
        }
        GameObject range = Go("BuildRange", null, 0, 999, 0);
        range.AddComponent<BuildRange>();
        Look(range, "Range");
        // build and GlobalScript share one range object.
        b.BuildRange = g.BuildRange = range;
        b.UpgradeRange = Go("UpgradeRange", null, 0, 999, 0);
        // Particles[0] is the destroy effect and Particles[1] is the tagged build effect.
        b.Particles = new[] { Go("DestroyParticles", fx), Tagged(Go("BuildParticles", fx), "BuildParticles") };
    }

    // Death particles: each has a container (the effect, shown while it plays) and a shadow.
    static void Pool(GameObject fx, string name, int count)
    {
        // The names count from 1 to count, for example count 4 gives name1 to name4, and all of
        // them share one tag.
        for (int i = 1; i <= count; i++)
        {
            GameObject p = Tagged(Go(name + i, fx), name + "Active");
            var d = p.AddComponent<EnemyDeathParticle>();
            d.container = Go("Container", p, Vector3.zero, false);
            d.shadow = Go("Shadow", p);
        }
    }
}
