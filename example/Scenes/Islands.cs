// The three island scenes, loaded over Main: tiles (some not buildable), the track of TrackPoints from
// the spawn point EnemyWaves uses to the tree, the tree, five soldiers and the sea under it all.
//
// Headings: 0 = +z (north, up the screen), 90 = +x (east), 180 = -z, 270 = -x.
// Enemies turn when they enter a TrackPoint, soldiers (walking the track the other way) too, so each
// corner has two small points placed where each of them meets its own exactly at the corner:
// "E" turns enemies (soldiers pass by it), "A" turns soldiers (enemies entering it keep their heading).
using System;
using UnityEngine;
using static Kit;

static class Islands
{
    class Island
    {
        public string Name, Tag;
        public float[] Track;        // x, z pairs: spawn, corners, tree
        public float[] Tiles;        // x, z pairs: Tile1, Tile2, ...
        public int[] Blocked;        // tiles that are not buildable (1-based)
    }

    static readonly Island Meadow = new Island
    {
        Name = "Meadow", Tag = "MeadowIslandMap",
        Track = new float[] { 9, -4, -2, -4, -2, 2, 1, 2, 1, 12 },
        Tiles = new float[] { -1, -3, 1, -3, 3, -3, 5, -5, 7, -3, -3, 0, -1, 0, 0, 3, 2, 5, 0, 7, 2, 9, 3, -5 },
        Blocked = new[] { 4, 10 },
    };

    static readonly Island Candy = new Island
    {
        Name = "Candy Island", Tag = "CandyIslandMap",
        Track = new float[] { 9, -4, 2, -4, 2, -7, -3, -7, -3, 10 },
        Tiles = new float[] { 0, -2, 3, -3, 5, -5, 7, -3, 1, -6, 0, -8, -2, -5, -4, -3, -2, 1, -4, 4, -2, 6, 3, -6 },
        Blocked = new[] { 6, 10 },
    };

    static readonly Island Mini = new Island
    {
        Name = "Mini Island", Tag = "MiniIslandMap",
        Track = new float[] { -2, -15, -2, 12 },
        Tiles = new float[] { 0, -5, -1, -12, -3, -10, -1, -8, -3, -6, -1, -2, -3, 0, -1, 3, -3, 5, -1, 8, 2, -3, 4, -5 },
        Blocked = new[] { 3, 9 },
    };

    public static void BuildMeadow() { Build(Meadow); }
    public static void BuildCandy() { Build(Candy); }
    public static void BuildMini() { Build(Mini); }

    static void Build(Island island)
    {
        GameObject root = Tagged(Go(island.Name), island.Tag);
        root.AddComponent<MapSetup>();
        GameObject sea = Go("Sea", root, 0, -3, -14);
        Box(sea, new Vector3(80, 1, 80), false);

        for (int i = 0; i < island.Tiles.Length / 2; i++)
        {
            GameObject t = Tagged(Go("Tile" + (i + 1), root, island.Tiles[2 * i], -0.25f, island.Tiles[2 * i + 1]), "BuildTile");
            t.transform.localScale = new Vector3(1, 0.5f, 1);
            t.AddComponent<Tile>().buildable = Array.IndexOf(island.Blocked, i + 1) < 0;
            Box(t, 1, false);
            Look(t, "Tile");
        }

        GameObject track = Go("Track", root);
        Points(track, island.Track);

        // The tree at the end of the track; enemies that reach it hurt it.
        float[] tr = island.Track;
        Vector3 at = new Vector3(tr[tr.Length - 2], 0.5f, tr[tr.Length - 1]);
        GameObject tree = Go("Tree", root, at);
        Box(tree, new Vector3(1, 2, 1), true);
        Look(tree, "Tree");
        var tw = tree.AddComponent<tower>();
        GameObject canvas = Ui("TreeCanvas", tree);
        canvas.transform.localPosition = new Vector3(0, 2, 0);
        tw.HealthBar = Sld("TreeHealthBar", canvas, 1000, 1000);
        tw.ImpactParticles = Go("ImpactParticles", tree, Vector3.zero, false);

        // Five soldiers waiting beside the tree, facing back down the track.
        for (int i = 0; i < 5; i++)
        {
            GameObject s = Go("Soldier" + (i + 1), root, at.x + 1.5f, 0.22f, at.z - 1 + 0.5f * i);
            s.transform.rotation = Quaternion.Euler(0, 180, 0);
            Prefabs.Fighter(s);
        }
    }

    static float Heading(float x0, float z0, float x1, float z1)
    {
        float h = (float)Math.Round(Math.Atan2(x1 - x0, z1 - z0) * 180 / Math.PI);
        return h < 0 ? h + 360 : h;
    }

    static Vector3 Dir(float heading)
    {
        double r = heading * Math.PI / 180;
        return new Vector3((float)Math.Round(Math.Sin(r)), 0, (float)Math.Round(Math.Cos(r)));
    }

    // A TrackPoint at the spawn, then an E and an A point at each corner.
    static void Points(GameObject track, float[] p)
    {
        int n = p.Length / 2;
        float first = Heading(p[0], p[1], p[2], p[3]);
        Point(track, "Spawn", new Vector3(p[0], 0, p[1]), first, (first + 180) % 360);
        for (int i = 1; i < n - 1; i++)
        {
            var corner = new Vector3(p[2 * i], 0, p[2 * i + 1]);
            float into = Heading(p[2 * i - 2], p[2 * i - 1], p[2 * i], p[2 * i + 1]);
            float outOf = Heading(p[2 * i], p[2 * i + 1], p[2 * i + 2], p[2 * i + 3]);
            string name = "Corner" + i;
            Point(track, name + "E", corner + Dir(into) * 0.35f, outOf, (outOf + 180) % 360);
            Point(track, name + "A", corner - Dir(outOf) * 0.3f, into, (into + 180) % 360);
        }
    }

    static void Point(GameObject track, string name, Vector3 at, float enemyHeading, float armyHeading)
    {
        GameObject g = Go(name, track, at.x, 0.25f, at.z);
        Box(g, new Vector3(0.2f, 1, 0.2f), true);
        var tp = g.AddComponent<TrackPoint>();
        tp.RotationDirection = enemyHeading;
        tp.ArmyRotationDirection = armyHeading;
    }
}
