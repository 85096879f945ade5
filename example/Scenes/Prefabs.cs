// The prefabs the Main scene holds: the seven towers at their three levels, the gem, the air enemy,
// the soldier and the bubble. Built anew with each Main (the gem points at Main's Sounds) and marked as assets.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// Prefabs turns the Lv tables into chains of tower prefabs and builds the other prefabs. The
/// static fields Sounds and Bubble must be set before Gem and the Bubblegun towers read them.
/// </summary>
static class Prefabs
{
    // One level of a tower: price, refund, range, upgrade time and gem price to finish the upgrade, and
    // the weapon's numbers (damage, fire delay or per-frame damage, freeze factor and time).
    public struct Lv
    {
        /// <summary>
        /// Level 3 rows leave timer and instant out, so the top level of every kind has upgrade
        /// time 0 and gem price 0.
        /// </summary>
        public int cost, refund, range, instant;
        public float timer, damage, delay, extra;
        /// <summary>
        /// The constructor takes its arguments in a different order from the fields. For example,
        /// Turret level 1 new Lv(100, 50, 3, 20, 0.4f, 12, 5, 2) gives cost 100, refund 50, range
        /// 3, damage 20, delay 0.4, extra 12, timer 5 and instant 2.
        /// </summary>
        public Lv(int cost, int refund, int range, float damage, float delay = 0, float extra = 0, float timer = 0, int instant = 0)
        {
            this.cost = cost; this.refund = refund; this.range = range; this.damage = damage; this.delay = delay;
            this.extra = extra; this.timer = timer; this.instant = instant;
        }
    }

    // kind (Tile.build), TowerName, and the levels.
    public static readonly Lv[] Turret = { new Lv(100, 50, 3, 20, 0.4f, 12, 5, 2), new Lv(150, 125, 3, 30, 0.3f, 12, 10, 4), new Lv(250, 250, 4, 45, 0.25f, 12) };
    /// <summary>
    /// Laser damage is dealt every frame and its delay is 0, so Tower sets its FireRate to 10.
    /// </summary>
    public static readonly Lv[] Laser = { new Lv(200, 100, 5, 0.5f, 0, 0, 5, 2), new Lv(300, 250, 5, 0.8f, 0, 0, 10, 4), new Lv(450, 475, 6, 1.2f) };
    public static readonly Lv[] Missile = { new Lv(250, 125, 7, 60, 3, 8, 5, 2), new Lv(350, 300, 7, 100, 2.5f, 8, 10, 4), new Lv(500, 550, 8, 150, 2, 8) };
    /// <summary>
    /// Freezer damage 0.5, 0.4 and 0.3 becomes FreezeDamage, and extra 2, 3 and 4 becomes
    /// FrozenTime in seconds.
    /// </summary>
    public static readonly Lv[] Freezer = { new Lv(150, 75, 3, 0.5f, 0, 2, 5, 2), new Lv(200, 175, 3, 0.4f, 0, 3, 10, 4), new Lv(300, 325, 4, 0.3f, 0, 4) };
    public static readonly Lv[] SuperTurret = { new Lv(500, 250, 5, 15, 0.2f, 15, 5, 3), new Lv(700, 600, 5, 25, 0.15f, 15, 10, 5), new Lv(1000, 1100, 6, 40, 0.1f, 15) };
    public static readonly Lv[] FlameThrower = { new Lv(300, 150, 3, 1f, 0, 0, 5, 2), new Lv(400, 350, 3, 1.5f, 0, 0, 10, 4), new Lv(550, 625, 4, 2f) };
    /// <summary>
    /// Bubblegun extra 0.2 becomes FloatChance at every level.
    /// </summary>
    public static readonly Lv[] Bubblegun = { new Lv(250, 125, 3, 0.3f, 0, 0.2f, 5, 2), new Lv(350, 300, 3, 0.5f, 0, 0.2f, 10, 4), new Lv(500, 550, 4, 0.8f, 0, 0.2f) };

    public static GameObject Sounds;   // Main's Sounds, set before the prefabs are made
    public static GameObject Bubble;   // the bubble an enemy floats away in

    // [unused, level 1, level 2, level 3], each level's NextUpgrade the next; the top level's is itself.
    public static GameObject[] Levels(string kind, Lv[] lv)
    {
        // Four slots are made so that the index equals the level.
        var all = new GameObject[4];
        // The loop runs from level 3 down, so all[i + 1] already exists when level i links to it.
        // Counting up would link each level to a null slot. Level 3 links to itself, level 2 to
        // all[3] and level 1 to all[2].
        for (int i = 3; i >= 1; i--)
        {
            all[i] = Tower(kind, i, lv[i - 1]);
            all[i].GetComponent<TowerUpgrade>().NextUpgrade = i == 3 ? all[i] : all[i + 1];
            Engine.Prefab(all[i]);
        }
        return all;
    }

    static GameObject Tower(string kind, int level, Lv lv)
    {
        // The object is named from kind and level, for example "Turret1", and every level is
        // tagged Tower.
        GameObject t = Tagged(Go(kind + level), "Tower");
        var main = t.AddComponent<TowerMain>();
        // Only two names change for display, FlameThrower to "Flamethrower" and SuperTurret to
        // "Superturret"; every other kind keeps its own name.
        main.TowerName = kind == "FlameThrower" ? "Flamethrower" : kind == "SuperTurret" ? "Superturret" : kind;
        main.cost = lv.cost; main.RefundAmount = lv.refund; main.range = lv.range; main.level = level; main.active = true;
        var up = t.AddComponent<TowerUpgrade>();
        up.UpgradeTimer = lv.timer; up.InstantUpgradeCost = lv.instant;
        // The text names the next level, so a level 1 tower shows "Level 2: ...".
        up.UpgradeInfo = "Level " + (level + 1) + ": more damage and range";
        t.AddComponent<TowerPerks>();
        var coins = t.AddComponent<TowerCoins>();
        var stats = t.AddComponent<TowerStats>();
        // The range goes into both TowerMain.range and TowerStats.Range, so the two values always
        // start out equal.
        stats.Damage = lv.damage; stats.Range = lv.range; stats.MaxLevel = 3; stats.TowerImage = Sprite(kind + "Image");
        Body(t);
        t.AddComponent<AudioSource>();
        Box(t, 0.5f, true);
        Look(t, kind);

        GameObject canvas = Ui("TowerCanvas", t);
        // The canvas holding the upgrade bar and the coin button sits 1.5 units above the tower.
        canvas.transform.localPosition = new Vector3(0, 1.5f, 0);
        up.UpgradeBar = Sld("UpgradeBar", canvas, 1, 0, false).gameObject;
        GameObject collect = Btn("CoinsCollect", canvas, null, false).gameObject;
        Img("Coin", collect);
        Txt("CoinsText", collect, "0");
        coins.CoinsCollect = collect;

        GameObject mesh = Go("TurretMesh", t, 0, 0.3f, 0);
        GameObject range = Go("Range", t);
        // Turret and SuperTurret use Gun, Laser uses Beam and Missile uses Rockets. Freezer,
        // FlameThrower and Bubblegun fall through to Sprayer.
        switch (kind)
        {
            case "Turret": case "SuperTurret": Gun(t, mesh, range, kind, lv); break;
            case "Laser": Beam(t, mesh, range, lv); break;
            case "Missile": Rockets(t, mesh, range, lv); break;
            default: Sprayer(t, range, kind, lv); break;
        }
        // FireRate is shots per second: Turret level 1 has delay 0.4, which gives 2.5, and every
        // kind with delay 0 gets 10.
        stats.FireRate = lv.delay > 0 ? 1f / lv.delay : 10f;
        return t;
    }

    /// <summary>
    /// Gun, Beam and Rockets share this range box; Sprayer shapes its own box instead.
    /// </summary>
    static void Targeting(GameObject t, GameObject range, float height = 1f)
    {
        Box(range, new Vector3(1.5f, height, 1.5f), true);
        t.AddComponent<Targeter>().active = true;
    }

    static GameObject Shot(string name, GameObject t, Vector3 at)
    {
        GameObject p = Go(name, t, at);
        Box(p, 0.2f, true);
        Body(p);
        return p;
    }

    // Turret and super turret: projectiles from one or two barrels.
    static void Gun(GameObject t, GameObject mesh, GameObject range, string kind, Lv lv)
    {
        Targeting(t, range);
        var gun = t.AddComponent<turret>();
        // A twin turret moves the first fire point to x -0.15 and adds a second one at +0.15.
        bool twin = kind == "SuperTurret";
        gun.TurretMesh = mesh; gun.Range = range;
        gun.FirePoint = Go("FirePoint", mesh, twin ? -0.15f : 0, 0.2f, 0.4f);
        // The damage is cut to an int; FireSpeed comes from extra, which is 12 for Turret and 15
        // for SuperTurret.
        gun.damage = (int)lv.damage; gun.FireDelay = lv.delay; gun.FireSpeed = lv.extra; gun.active = true;
        gun.fire = Clip(kind + "Fire"); gun.UpgradeSound = Clip("TowerUpgrade");
        gun.LaserColor = Color.red; gun.FreezeLaserColor = Color.blue;
        gun.Blast = Go("Blast", t, Vector3.zero, false);
        // Each barrel gets two projectiles, and each projectile knows its tower through build.
        gun.Projectiles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            gun.Projectiles[i] = Shot("Projectile" + (i + 1), t, new Vector3(0, 0.5f, 0.4f));
            gun.Projectiles[i].AddComponent<projectile>().build = t;
        }
        if (!twin) return;
        gun.FirePoint2 = Go("FirePoint2", mesh, 0.15f, 0.2f, 0.4f);
        gun.Projectiles2 = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The names continue at Projectile3 and Projectile4, so they do not repeat the first
            // barrel's names.
            gun.Projectiles2[i] = Shot("Projectile" + (i + 3), t, new Vector3(0, 0.5f, 0.4f));
            var p = gun.Projectiles2[i].AddComponent<projectile>();
            p.build = t; p.SecondaryProjectile = true;
        }
    }

    // Laser: a beam, damage every frame.
    static void Beam(GameObject t, GameObject mesh, GameObject range, Lv lv)
    {
        Targeting(t, range);
        var laser = t.AddComponent<Laser>();
        laser.TurretMesh = mesh; laser.Range = range;
        laser.FirePoint = Go("FirePoint", mesh, 0, 0.3f, 0.3f).transform;
        // LaserDamage keeps the float value, for example 0.5 at level 1, because it is applied
        // every frame.
        laser.LaserDamage = lv.damage; laser.active = true;
        laser.LaserColor = Color.red; laser.FreezeLaserColor = Color.blue;
    }

    // Missile: two missiles that blast what they hit.
    static void Rockets(GameObject t, GameObject mesh, GameObject range, Lv lv)
    {
        Targeting(t, range);
        var m = t.AddComponent<Missile>();
        m.TurretMesh = mesh; m.Range = range;
        m.FirePoint = Go("FirePoint", mesh, 0, 0.2f, 0.4f);
        // Missile damage of 60, 100 and 150 is cut to an int; FireSpeed is 8 at every level.
        m.damage = (int)lv.damage; m.FireDelay = lv.delay; m.FireSpeed = lv.extra; m.active = true;
        m.fire = Clip("MissileFire"); m.UpgradeSound = Clip("TowerUpgrade");
        m.Blast = Go("Blast", t, Vector3.zero, false);
        m.Projectiles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            m.Projectiles[i] = Shot("Missile" + (i + 1), t, new Vector3(0, 0.5f, 0.4f));
            m.Projectiles[i].AddComponent<MissileProjectile>().build = t;
        }
    }

    // Freezer, flamethrower, bubble gun: a volume reaching `range` ahead of the tower (it faces +z until turned).
    static void Sprayer(GameObject t, GameObject range, string kind, Lv lv)
    {
        range.transform.localPosition = new Vector3(0, 0, 0.3f);
        // The offset box reaches ahead of the tower along +z, so the volume turns with the tower.
        Box(range, new Vector3(2, 1, 1), true, new Vector3(0, 0, 0.5f));
        if (kind == "Freezer")
        {
            var f = t.AddComponent<Freezer>();
            f.Range = range; f.FreezerParticle = Go("FreezerParticle", t, Vector3.zero, false);
            f.FreezeDamage = lv.damage; f.FrozenTime = lv.extra; f.active = true;
            // The projectile component sits on the range volume itself, so the volume does the
            // hitting.
            range.AddComponent<FreezerProjectile>().build = t;
        }
        else if (kind == "FlameThrower")
        {
            var f = t.AddComponent<FlameThrower>();
            f.Range = range; f.FireParticle = Go("FireParticle", t, Vector3.zero, false);
            f.Damage = lv.damage; f.active = true;
            range.AddComponent<FlamethrowerProjectile>().build = t;
        }
        else
        {
            var b = t.AddComponent<Bubblegun>();
            b.Range = range; b.FireParticle = Go("BubbleParticle", t, Vector3.zero, false);
            // This copies Prefabs.Bubble, which stays null unless MakeBubble has run first.
            b.Bubble = Bubble; b.Damage = lv.damage; b.FloatChance = lv.extra; b.active = true;
            range.AddComponent<BubbleProjectile>().build = t;
        }
    }

    // ---------------------------------------------------------------- the rest

    public static GameObject Gem()
    {
        GameObject g = Tagged(Go("Gem"), "Gem");
        // This copies the static Sounds field, so Gem must be called after Main sets it.
        g.AddComponent<Gem>().Sounds = Sounds;
        Box(g, 0.6f, false);
        Look(g, "Gem");
        return Engine.Prefab(g);
    }

    public static GameObject MakeBubble()
    {
        GameObject b = Go("EnemyBubble");
        Look(b, "Bubble");
        // The bubble is stored in the static field and also returned.
        return Bubble = Engine.Prefab(b);
    }

    public static GameObject Soldier()
    {
        GameObject s = Go("Soldier");
        s.transform.rotation = Quaternion.Euler(0, 180, 0);
        Fighter(s);
        return Engine.Prefab(s);
    }

    // A soldier: faces back down the lane (180), walks when deployed.
    public static void Fighter(GameObject s)
    {
        s.tag = "soldier";
        var sol = s.AddComponent<soldier>();
        // Every soldier starts with speed 1 and damage 50.
        sol.speed = 1; sol.damage = 50;
        Box(s, new Vector3(0.4f, 0.5f, 0.4f), true);
        Go("SoldierBody", s, 0, 0.3f, 0);
    }

    // An enemy: child 0 is what the towers aim at (for a flyer, its child 0), EnemyCanvas's child 0 the health text.
    public static Enemy Enemy(string name, bool air, float health, float speed)
    {
        GameObject e = Go(name);
        var en = e.AddComponent<Enemy>();
        // The health and speed are also stored as their Original values. Enemy.Update takes speed
        // times deltaTime off distance, so a speed 1 enemy covers the 100 units in 100 seconds of
        // play.
        en.air = air; en.health = en.OriginalHealth = health; en.speed = en.OriginalSpeed = speed; en.distance = 100;
        // A flyer's box reaches from the ground, where the ranges are, up to the plane body the shots aim at.
        Box(e, new Vector3(0.5f, air ? 1.7f : 0.5f, 0.5f), true, new Vector3(0, air ? 0.6f : 0, 0));
        // A flyer's body hangs 1 unit up and a ground body 0.3 units up, so child 0 sits at the
        // height the shots aim at.
        GameObject body = Go(air ? "Plane" : "Body", e, 0, air ? 1f : 0.3f, 0);
        if (air) Go("PlaneBody", body, 0, 0.2f, 0);
        Look(body, air ? "AirEnemy" : "Enemy");
        GameObject canvas = Ui("EnemyCanvas", e);
        canvas.transform.localPosition = new Vector3(0, air ? 1.8f : 1f, 0);
        // The starting text is the health cut to an int, for example "100".
        Txt("EnemyHealthText", canvas, ((int)health).ToString());
        en.HealthBar = Sld("EnemyHealthBar", canvas, health, health);
        en.EnemyCanvas = canvas;
        en.IceBox = Go("IceBox", e, Vector3.zero, false);
        en.shadow = Go("Shadow", e, 0, -0.2f, 0);
        return en;
    }

    public static GameObject AirEnemy()
    {
        Enemy en = Enemy("AirEnemy", true, 50, 1.5f);
        // Unlike the pooled enemies, which start tagged "enemyDead" and inactive, the air enemy
        // prefab is alive and tagged "enemy".
        en.alive = true;
        en.tag = "enemy";
        return Engine.Prefab(en.gameObject);
    }
}
