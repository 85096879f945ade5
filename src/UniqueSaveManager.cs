using System.Collections;
using UnityEngine;

public class UniqueSaveManager : MonoBehaviour
{
    /////////////////////// SAVE MANAGER ////////////////////////

    public build BuildScript;                        // Build script, holds the tower prefabs
    bool TowersLoaded;                               // The saved towers are back on their tiles

    void Start()
    {
        //Towers of an earlier game went with its scene
        UniqueObjectManager.CreatedObjects.Clear();
        StartCoroutine(LoadTowers());
    }

    /// <summary>
    /// Save every live tower with its tile.
    /// </summary>
    public void Save()
    {
        ES2.Delete("towers.es");
        int count = 0;

        foreach (GameObject Tower in UniqueObjectManager.CreatedObjects)
        {
            if (Tower)
            {
                ES2.Save(Tower.GetComponent<TowerMain>(), SavePath("main", count));
                ES2.Save(Tower.GetComponent<TowerCoins>(), SavePath("coins", count));
                ES2.Save(Tower.GetComponent<TowerPerks>(), SavePath("perks", count));
                ES2.Save(Tower.transform.parent.GetComponent<Tile>(), SavePath("tile", count));
                ES2.Save(Tower.transform.parent.position.x, SavePath("tilex", count));
                ES2.Save(Tower.transform.parent.position.z, SavePath("tilez", count));
                ES2.Save(Tower.transform.eulerAngles.x, SavePath("facingx", count));
                ES2.Save(Tower.transform.eulerAngles.y, SavePath("facingy", count));
                ES2.Save(Tower.transform.eulerAngles.z, SavePath("facingz", count));
                count++;
            }
        }

        ES2.Save(count, "towers.es?tag=count&encrypt=true&password=SAVE_PASSWORD");
    }

    /// <summary>
    /// Put the saved towers back once the island's tiles exist.
    /// </summary>
    IEnumerator LoadTowers()
    {
        //The island scene loads after Main
        while (GameObject.FindWithTag("BuildTile") == null)
        {
            yield return null;
        }

        if (ES2.Exists("towers.es?tag=count"))
        {
            GameObject[] Tiles = GameObject.FindGameObjectsWithTag("BuildTile");
            int count = ES2.Load<int>("towers.es?tag=count&encrypt=true&password=SAVE_PASSWORD");

            for (int i = 0; i < count; i++)
            {
                float TileX = ES2.Load<float>(SavePath("tilex", i));
                float TileZ = ES2.Load<float>(SavePath("tilez", i));

                foreach (GameObject TileObject in Tiles)
                {
                    if (TileObject.transform.position.x == TileX && TileObject.transform.position.z == TileZ)
                    {
                        PlaceTower(TileObject, i);
                    }
                }
            }
        }
        TowersLoaded = true;
    }

    void OnApplicationQuit()
    {
        //Keep the towers as they stand (a perk bought since the last save too), once they are back
        if (TowersLoaded)
        {
            Save();
        }
    }

    void PlaceTower(GameObject TileObject, int i)
    {
        Tile SavedTile = ES2.Load<Tile>(SavePath("tile", i));
        TowerMain SavedMain = ES2.Load<TowerMain>(SavePath("main", i));
        TowerCoins SavedCoins = ES2.Load<TowerCoins>(SavePath("coins", i));
        TowerPerks SavedPerks = ES2.Load<TowerPerks>(SavePath("perks", i));

        //Same prefab and place as build.cs gives, same facing as before
        Vector3 Position = new Vector3(TileObject.transform.position.x, TileObject.GetComponent<Renderer>().bounds.max.y + 0.5f, TileObject.transform.position.z);
        Vector3 Facing = new Vector3(ES2.Load<float>(SavePath("facingx", i)), ES2.Load<float>(SavePath("facingy", i)), ES2.Load<float>(SavePath("facingz", i)));
        GameObject Tower = Instantiate(TowerPrefab(SavedTile.build, SavedMain.level), Position, Quaternion.Euler(Facing));
        Tower.transform.parent = TileObject.transform;

        //Coins and perks, set before the tower's own Start
        Tower.GetComponent<TowerCoins>().CoinsEarned = SavedCoins.CoinsEarned;
        if (SavedCoins.CoinsEarned != 0)
        {
            Tower.GetComponent<TowerCoins>().CoinsCollect.SetActive(true);
        }
        Tower.GetComponent<TowerPerks>().Laser = SavedPerks.Laser;
        Tower.GetComponent<TowerPerks>().Air = SavedPerks.Air;
        Tower.GetComponent<TowerPerks>().FreezeLaser = SavedPerks.FreezeLaser;

        TileObject.GetComponent<Tile>().build = SavedTile.build;
        TileObject.GetComponent<Tile>().level = SavedTile.level;
        TileObject.tag = "BuiltTile";
        UniqueObjectManager.CreatedObjects.Add(Tower);

        //Loaded components come on objects of their own
        Destroy(SavedTile.gameObject);
        Destroy(SavedMain.gameObject);
        Destroy(SavedCoins.gameObject);
        Destroy(SavedPerks.gameObject);
    }

    /// <summary>
    /// The prefab build.cs uses for a kind of tower at a level.
    /// </summary>
    GameObject TowerPrefab(string TileBuild, int level)
    {
        if (TileBuild == "Turret") { return BuildScript.Turrets[level]; }
        if (TileBuild == "Laser") { return BuildScript.Lasers[level]; }
        if (TileBuild == "Missile") { return BuildScript.Missiles[level]; }
        if (TileBuild == "Freezer") { return BuildScript.Freezers[level]; }
        if (TileBuild == "Superturret") { return BuildScript.SuperTurrets[level]; }

        //The flamethrower and bubble gun reach their level through the upgrade chain
        GameObject Tower = TileBuild == "FlameThrower" ? BuildScript.FlameThrower : BuildScript.Bubblegun;
        for (int i = 1; i < level; i++) { Tower = Tower.GetComponent<TowerUpgrade>().NextUpgrade; }
        return Tower;
    }

    string SavePath(string name, int i)
    {
        return "towers.es?tag=" + name + i + "&encrypt=true&password=SAVE_PASSWORD";
    }
}
