/*
 * End-to-end launch, restart, island-change and resume checks, each run in its own Game, which
 * makes a fresh data folder and deletes it on Dispose. Each test drives the host with player
 * commands through game.Do, then reads the scene, UI text and saved values back. Saved values come
 * from ES2 paths, where "?tag=" picks one entry inside a save file, and PlayerPrefs holds the map
 * name and best rounds. Relaunch reopens the same folder, so anything asserted after it must have
 * come back from disk rather than memory.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void J1_FirstLaunchShowsTheSavedDefaults()
    {
        using (var game = new Game())
        {
            // Eight seconds covers the launch to the Main scene; the other tests mostly wait 6.
            game.Do("wait 8");
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The defaults are checked twice, as shown text and as saved values, so a screen that
            // only displays 250 without writing it fails.
            Assert.Equal("250", Game.TextOf("TotalMoney"));
            Assert.Equal("100", Game.TextOf("TotalGems"));
            Assert.Equal(250, Game.Coins);
            Assert.Equal(100, Game.Gems);
            Assert.Equal("meadow_island", UnityEngine.PlayerPrefs.GetString("map"));
            Assert.Contains("GUI:", game.Do("show"));
        }
    }

    /// <summary>
    /// Each helper reads the saved file on every call, so it reflects the latest save rather than a
    /// value cached at test start.
    /// </summary>
    static int Round => ES2.Load<int>("gamedata.es?tag=round");
    static int Tree => ES2.Load<int>("gamedata.es?tag=treehealth");
    static float EnemyHealth => ES2.Load<float>("enemy.es?tag=health");
    static int EnemySpawn => ES2.Load<int>("enemy.es?tag=spawn");
    static int SavedTowers => ES2.Load<int>("towers.es?tag=count");
    /// <summary>
    /// Null when the tile has no children; otherwise the TowerMain of the first child, which is
    /// where a built tower sits under its tile.
    /// </summary>
    static TowerMain TowerOn(string tile) => Game.Obj(tile).transform.childCount > 0 ? Game.Obj(tile).transform.GetChild(0).GetComponent<TowerMain>() : null;

    // A round won with a turret on Tile2, then round 2 begun.
    static void PlayARound(Game game)
    {
        // The turret on Tile2 clears round 1 within the 30-second wait, and the second NextRound
        // starts round 2, so the save shows round 2 with one tower.
        game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "press NextRound", "wait 30", "press NextRound", "wait 1");
        Assert.Equal(2, Round);
        Assert.Equal(1, SavedTowers);
    }

    /// <summary>
    /// bestRound is passed in because a restart must reset the round, tree, coins, enemy health and
    /// towers but keep the best round reached.
    /// </summary>
    static void AssertFreshRoundOne(int bestRound)
    {
        // Round one's full state: round 1, tree 1000, coins 250, enemy health 100, no saved tower
        // and an empty Tile2.
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal("1", Game.TextOf("WaveText"));
        Assert.Equal(1, Round);
        Assert.Equal(1000, Tree);
        Assert.Equal(250, Game.Coins);
        Assert.Equal("250", Game.TextOf("TotalMoney"));
        Assert.Equal(100f, EnemyHealth);
        Assert.Equal(0, SavedTowers);
        Assert.Null(TowerOn("Tile2"));
        Assert.Equal(bestRound, PlayerPrefs.GetInt("BestRound"));
    }

    [Fact]
    public void J18_RestartFromTheMenuStartsAFreshRoundOne()
    {
        using (var game = new Game())
        {
            PlayARound(game);
            // Restarting from the menu shows the loading screen at once; the three-second wait
            // lets the new round one load before it is checked.
            game.Do("press MenuButton", "press RestartGameButton");
            Assert.True(Game.Shown("LoadingScreen"));
            game.Do("wait 3");
            // The best round stays 2 because PlayARound had reached round 2 before the restart.
            AssertFreshRoundOne(2);
        }
    }

    [Fact]
    public void J18_RestartConfirmAndPlayAgainStartAFreshRoundOne()
    {
        using (var game = new Game())
        {
            PlayARound(game);
            game.Do("press ShowRestartConfirmButton");
            Assert.True(Game.Shown("ConfirmRestartUI"));
            game.Do("press ConfirmRestartButton");
            Assert.True(Game.Shown("LoadingScreen"));
            game.Do("wait 3");
            AssertFreshRoundOne(2);

            // Round one now has no tower, so the tree is worn down; up to four rounds of 40
            // seconds are played until GameOverUI appears.
            for (int i = 0; i < 4 && !Game.Shown("GameOverUI"); i++) game.Do("press NextRound", "wait 40");
            Assert.True(Game.Shown("GameOverUI"));
            // Whatever best round game over recorded must survive Play Again, so it is read here
            // instead of being assumed.
            int best = PlayerPrefs.GetInt("BestRound");
            game.Do("press PlayAgainButton", "wait 3");
            Assert.False(Game.Shown("GameOverUI"));
            AssertFreshRoundOne(best);
        }
    }

    [Fact]
    public void J19_ChangingIslandLoadsItsSceneSpawnAndLanes()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton");
            // Each tuple holds a menu button, the map name saved to PlayerPrefs, the island
            // object's name, the skybox, the tutorial tile position, the enemy spawn point and the
            // x of the army lane. Meadow comes last, so the loop ends back on the starting map.
            var islands = new[]
            {
                ("CandyIslandButton", "candy_island", "Candy Island", "CandySkybox", new Vector3(0, -0.25f, -2), new Vector3(9, 0.22f, -4), -3f),
                ("MiniIslandButton", "mini_island", "Mini Island", "MiniSkybox", new Vector3(0, -0.25f, -5), new Vector3(-2, 0.22f, -15), -2f),
                ("MeadowIslandButton", "meadow_island", "Meadow", "MeadowSkybox", new Vector3(-1, -0.25f, -3), new Vector3(9, 0.22f, -4), 1f),
            };
            foreach (var (button, map, scene, skybox, tutorial, spawn, laneX) in islands)
            {
                // The turret built on Tile2 beforehand proves that every island change wipes the
                // saved towers and resets coins to 250.
                game.Do("press MenuButton", "press " + button);
                Assert.True(Game.Shown("LoadingScreen"));
                Assert.Equal(map, PlayerPrefs.GetString("map"));
                Assert.Equal(250, Game.Coins);
                Assert.Equal(0, SavedTowers);
                // Right after the press the menu has faded to alpha below 0.01, and within half a
                // second the camera has moved forward along z.
                Assert.True(Game.Get<CanvasGroup>("MenuUI").alpha < 0.01f);
                float cameraFrom = Camera.main.transform.position.z;
                game.Do("wait 0.5");
                Assert.True(Camera.main.transform.position.z > cameraFrom);
                game.Do("wait 3");

                Assert.Equal("Main", SceneManager.GetActiveScene().name);
                Assert.NotNull(Game.Obj(scene));
                Assert.Equal(skybox, RenderSettings.skybox.name);
                Assert.Equal(tutorial, Game.Get<GlobalScript>("GlobalScript").IntroTutorialTilePosition);
                Assert.Null(TowerOn("Tile2"));

                // Deploying the army from Tile1 should give exactly five soldiers, each within 0.5
                // of the island's lane x, for example between -3.5 and -2.5 on Candy Island.
                game.Do("tap Tile1", "press ArmyTabButton", "press DeployArmyInfo", "press DeployArmyButton");
                var soldiers = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<soldier>() != null).ToList();
                Assert.Equal(5, soldiers.Count);
                Assert.All(soldiers, s => Assert.InRange(s.transform.position.x, laneX - 0.5f, laneX + 0.5f));

                game.Do("press NextRound");
                GameObject enemy = null;
                // Polls every 0.05 s for up to 40 tries, about two seconds, and catches the first
                // enemy almost at its spawn point, so the 0.2 tolerance holds.
                for (int i = 0; i < 40 && enemy == null; i++)
                {
                    game.Do("wait 0.05");
                    enemy = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag("enemy"));
                }
                Assert.True(Vector3.Distance(enemy.transform.position, spawn) < 0.2f, enemy.transform.position.ToString());
            }

            // The third round's flyer comes out at Mini Island's own spawn point too.
            game.Do("press MenuButton", "press MiniIslandButton", "wait 4", "press NextRound", "wait 40", "press NextRound", "wait 40",
                "press NextRound", "wait 2");
            // The first active Enemy with air set is the round's flyer; after two seconds in the
            // air it is allowed 0.5 from the spawn point.
            GameObject flyer = Engine.Objects.First(o => o.activeInHierarchy && o.GetComponent<Enemy>()?.air == true);
            Assert.True(Vector3.Distance(flyer.transform.position, new Vector3(-2, 0.22f, -15)) < 0.5f, flyer.transform.position.ToString());

            // Slow frames (0.32 s each) through the change: the island still comes up
            game.Do("press MenuButton");
            // The time scale is raised before the island change so that each frame advances far
            // more game time, and the change must still finish.
            Time.timeScale = 19.2f;
            game.Do("press CandyIslandButton", "wait 3");
            Assert.NotNull(Game.Obj("Candy Island"));
        }
    }

    [Fact]
    public void J20_MenuShowsBestRoundsAndHidesTheCurrentIsland()
    {
        using (var game = new Game())
        {
            // Reaching round 1 on Meadow and restarting records a best of 1 for Meadow only, so
            // the other two islands still show 0.
            game.Do("wait 6", "press NextRound", "wait 1", "press MenuButton", "press RestartGameButton", "wait 3", "press MenuButton");
            Assert.Equal("1", Game.TextOf("MeadowIslandHighScore"));
            Assert.Equal("0", Game.TextOf("CandyIslandHighScore"));
            Assert.Equal("0", Game.TextOf("MiniIslandHighScore"));
            // The menu hides the button of the island being played and shows the other two.
            Assert.False(Game.Shown("MeadowIslandButton"));
            Assert.True(Game.Shown("CandyIslandButton") && Game.Shown("MiniIslandButton"));

            // After moving to Mini Island, Meadow's score of 1 stays and Mini's button is the
            // hidden one.
            game.Do("press MiniIslandButton", "wait 3", "press MenuButton");
            Assert.Equal("1", Game.TextOf("MeadowIslandHighScore"));
            Assert.False(Game.Shown("MiniIslandButton"));
            Assert.True(Game.Shown("MeadowIslandButton") && Game.Shown("CandyIslandButton"));
        }
    }

    [Fact]
    public void J26_ResumedGameBringsBackTowersAndProgress()
    {
        using (var game = new Game())
        {
            // Round 1 is played with no tower, then a turret on Tile2 is upgraded and a second
            // turret goes on Tile3.
            game.Do("wait 6", "press NextRound", "wait 30",
                "tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 1.5", "press UpgradeButton", "wait 6",
                "tap Tile3", "press BuildTurretButton",
                // Bought last: kept by the save on quitting
                "tap Tile2", "press OpenUpgradeButton", "press AddLaserPerkButton", "press CloseUpgradeButton");
            // The coin count is set directly so the saved and restored value is one the game could
            // not have produced by itself.
            TowerOn("Tile2").GetComponent<TowerCoins>().CoinsEarned = 7;
            // These values are captured just before quitting and must match exactly after the
            // relaunch.
            int round = Round, tree = Tree, coins = Game.Coins, gems = Game.Gems;
            float enemyHealth = EnemyHealth, enemySpeed = ES2.Load<float>("enemy.es?tag=speed");
            Assert.Equal(2, round);
            // 750 is the tree after an undefended round 1, the same loss of 5 × 50 that RoundTests
            // J6 expects.
            Assert.Equal(750, tree);
            Assert.Equal(95, gems);
            Assert.Equal(6, EnemySpawn);
            game.Do("quit");

            game.Relaunch();
            game.Do("wait 6");
            TowerMain upgraded = TowerOn("Tile2");
            Assert.Equal("Turret", upgraded.TowerName);
            Assert.Equal(2, upgraded.level);
            Assert.Equal(7, upgraded.GetComponent<TowerCoins>().CoinsEarned);
            // Saved coins bring the collect badge back as active, and only the Laser perk is on.
            Assert.True(upgraded.GetComponent<TowerCoins>().CoinsCollect.activeInHierarchy);
            Assert.True(upgraded.GetComponent<TowerPerks>().Laser);
            Assert.False(upgraded.GetComponent<TowerPerks>().Air);
            Assert.Equal("BuiltTile", Game.Obj("Tile2").tag);
            Assert.Equal(1, TowerOn("Tile3").level);
            Assert.Equal(round.ToString(), Game.TextOf("WaveText"));
            // The restored tree health must show on the slider, not only in the save.
            Assert.Equal(tree, (int)Game.Get<UnityEngine.UI.Slider>("TreeHealthBar").value);
            Assert.Equal(coins.ToString(), Game.TextOf("TotalMoney"));
            Assert.Equal(gems.ToString(), Game.TextOf("TotalGems"));
            Assert.Equal(enemyHealth, EnemyHealth);
            Assert.Equal(enemySpeed, ES2.Load<float>("enemy.es?tag=speed"));
            Assert.Equal(6, EnemySpawn);

            game.Do("tap Tile2", "press OpenUpgradeButton");
            // Reopening the upgrade panel shows that the restored perk also drives the button
            // text.
            Assert.Equal("PERK ADDED", Game.TextOf("AddLaserPerkButtonText"));
        }
    }

    [Fact]
    public void J30_MapSetupResizesEachBuildTileOnce()
    {
        using (var game = new Game())
        {
            // Twelve build tiles are expected to be scaled to 1.01 × 0.49 × 1.01 by the time the
            // launch wait ends.
            game.Do("wait 6");
            var tiles = Engine.Objects.Where(o => o.GetComponent<Tile>() != null && o.name.StartsWith("Tile")).ToList();
            Assert.Equal(12, tiles.Count);
            var grown = new Vector3(1.01f, 0.49f, 1.01f);
            Assert.All(tiles, t => Assert.True(t.transform.localScale == grown, t.name + " " + t.transform.localScale));
            // Two more seconds must leave every scale exactly as it was, so a second resize on a
            // later frame would fail the test.
            game.Do("wait 2");
            Assert.All(tiles, t => Assert.True(t.transform.localScale == grown, t.name + " " + t.transform.localScale));
        }
    }
}
