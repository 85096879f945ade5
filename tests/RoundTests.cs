/*
 * Play-through checks of whole rounds: enemy waves, each tower type, the tree losing health until
 * game over, pause, hidden game speed and collecting gems and tower coins. Each test starts a
 * Game, issues commands such as wait, tap, press and show, and checks the text printed back, the
 * scene objects and saved values. The round and tree health save paths declared here are reused by
 * RuleTests, and RuleTests and this file also use BuildTests' tower lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    internal const string Round = "gamedata.es?tag=round";
    internal const string TreeHealth = "gamedata.es?tag=treehealth";

    /// <summary>
    /// Only objects that are both active and tagged "enemy" count, and tagged objects without an
    /// Enemy component are dropped.
    /// </summary>
    internal static List<Enemy> Walking() =>
        Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("enemy")).Select(o => o.GetComponent<Enemy>()).Where(e => e != null).ToList();

    static EnemyWaves Waves => Game.Get<EnemyWaves>("EnemyWaves");

    [Fact]
    public void J4_PlayARound()
    {
        using (var game = new Game())
        {
            // Three seconds into round 1 the first enemies are out; each must come from the wave's
            // pool with health 100 and speed 1.
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "press NextRound", "wait 3");
            List<Enemy> out1 = Walking();
            Assert.NotEmpty(out1);
            Assert.All(out1, e => { Assert.Equal(100f, e.OriginalHealth); Assert.Equal(1f, e.speed); });
            Assert.All(out1, e => Assert.Contains(e.gameObject, Waves.EnemyPoolObjects));

            string shown = game.Do("wait 30", "show");
            Assert.Equal(2, ES2.Load<int>(Round));
            Assert.Equal("2", Game.TextOf("WaveText"));
            Assert.True(Game.Shown("EndOfRoundUI"));
            Assert.Equal("BEGIN ROUND 2", Game.TextOf("WaveTextButton"));
            // 150 is what the 250 starting coins leave after the turret, the same figure J15
            // expects, and winning the round must add at least 200 to it.
            Assert.True(Game.Coins >= 150 + 200);
            Assert.Equal(1000, ES2.Load<int>(TreeHealth));

            shown = game.Do("press NextRound");
            // Round 2 is played in two-second steps, up to 20 times, collecting printed output
            // until the save reaches round 3, so the laser hint is caught whenever it appears.
            for (int i = 0; i < 20 && ES2.Load<int>(Round) < 3; i++) shown += game.Do("wait 2", "show");
            Assert.Equal(3, ES2.Load<int>(Round));
            Assert.Contains("Use lasers to destroy air enemies", shown);
            // Round 2 has no flyers, while round 3 must have one, and its ground enemies carry the
            // 200 health from the round-3 scaling that RuleTests checks.
            Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && o.GetComponent<Enemy>()?.air == true);

            game.Do("press NextRound", "wait 3");
            Assert.Contains(Walking(), e => e.air);
            Assert.All(Walking().Where(e => !e.air), e => Assert.Equal(200f, e.health));
        }
    }

    [Fact]
    public void J5_TowersFightEachKindDoesItsOwnWork()
    {
        using (var game = new Game())
        {
            // Each block is a separate Game, so kills and tree health are counted from zero for
            // each tower set.
            game.Do(BuildTests.Convert);
            game.Do("tap Tile2", "press BuildTurretButton", "tap Tile3", "press LaserInfo", "press BuildLaserButton",
                "tap Tile5", "press MissileInfo", "press BuildMissileButton", "tap Tile12", "press FreezerInfo", "press BuildFreezerButton", "show");
            string shown = game.Do("press NextRound", "wait 30", "show");
            foreach (string sound in new[] { "TurretFire", "LaserSound", "MissileFire", "FreezingSound", "EnemyDeathSound" })
                Assert.Contains("sound: " + sound, shown);
            Assert.Equal(5, PlayerPrefs.GetInt("EnemiesKilled"));
            Assert.Equal(1000, ES2.Load<int>(RoundTests.TreeHealth));
            Assert.True(Game.Coins > 250 - 200 + 200);
            // Every pool object must appear once among the dead objects and be inactive, so each
            // pooled enemy died once and was put away.
            Assert.Equal(Waves.EnemyPoolObjects.Length, Waves.DeadEnemyObjects.Distinct().Count());
            Assert.All(Waves.EnemyPoolObjects, o => Assert.False(o.activeSelf));
        }
        using (var game = new Game())
        {
            game.Do(BuildTests.Convert);
            // The flamethrower is rotated twice before building, and five kills with the tree at
            // 1000 show it faced the enemies' path.
            game.Do("tap Tile5", "press WeaponTabButton2", "press FlameThrowerInfo", "press RotateTowerButton", "press RotateTowerButton",
                "press BuildFlameThrowerButton", "show");
            game.Do("press NextRound", "wait 30");
            Assert.Equal(5, PlayerPrefs.GetInt("EnemiesKilled"));
            Assert.Equal(1000, ES2.Load<int>(RoundTests.TreeHealth));
        }
        using (var game = new Game())
        {
            game.Do(BuildTests.Convert);
            game.Do("tap Tile5", "press WeaponTabButton2", "press BubblegunInfo", "press RotateTowerButton", "press RotateTowerButton",
                "press BuildBubblegunButton", "tap Tile1", "press WeaponTabButton2", "press SuperTurretInfo", "press BuildSuperTurretButton", "show");
            game.Do("press NextRound", "wait 5");
            // After five seconds at least one walking enemy has lost health; this is checked while
            // the round is still on.
            Assert.Contains(Walking(), e => e.health < e.OriginalHealth);
            string shown = game.Do("wait 25", "show");
            Assert.Contains("sound: SuperTurretFire", shown);
            Assert.Equal(5, PlayerPrefs.GetInt("EnemiesKilled"));
        }
    }

    [Fact]
    public void J6_TheTreeTakesHitsUntilGameOverAndThePanelAtTheNextLaunch()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press NextRound", "wait 40");
            // With no towers all five round-1 enemies reach the tree, each taking 50: 1000 − 250 =
            // 750.
            Assert.Equal(1000 - 5 * 50, ES2.Load<int>(TreeHealth));
            Assert.Equal(750f, Game.Get<Slider>("TreeHealthBar").value);
            game.Do("press NextRound", "wait 40", "press NextRound", "wait 40", "press NextRound", "wait 40");
            Assert.True(Game.Shown("GameOverUI"));
            Assert.True(ES2.Load<int>(TreeHealth) <= 0);
            // Game over falls in round 4 with nothing killed, and round 4 becomes the best round.
            Assert.Equal("4", Game.TextOf("CurrentRoundText"));
            Assert.Equal("0", Game.TextOf("EnemiesKilledText"));
            Assert.Equal(4, PlayerPrefs.GetInt("BestRound"));
            Assert.Equal("4", Game.TextOf("BestRoundText"));
            // Every enemy left in play is halted at speed 0 once the game is over.
            Assert.All(Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Enemy>() != null), o => Assert.Equal(0f, o.GetComponent<Enemy>().speed));

            game.Do("quit");
            game.Relaunch();
            game.Do("wait 6");
            // After a relaunch the saved lost game opens straight on the game-over panel.
            Assert.True(Game.Shown("GameOverUI"));
            Assert.Equal("4", Game.TextOf("BestRoundText"));
        }
    }

    [Fact]
    public void J12_PauseAndResumeTheWave()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "press NextRound", "wait 2.5", "press PauseButton", "show");
            List<Enemy> walking = Walking();
            Assert.NotEmpty(walking);
            // Each enemy's position is recorded at the moment of pausing, to show that none moves
            // during five paused seconds.
            var at = walking.ToDictionary(e => e, e => e.transform.position);
            turret gun = BuildTests.TowerOn("Tile2").GetComponent<turret>();
            Assert.False(gun.active);

            string shown = game.Do("wait 5", "show");
            Assert.DoesNotContain("TurretFire", shown);
            Assert.Equal(walking.Count, Walking().Count);
            Assert.All(walking, e => Assert.Equal(at[e], e.transform.position));

            game.Do("press PauseButton", "wait 1");
            Assert.True(gun.active);
            // On resume each unfrozen enemy gets back its original speed; frozen ones are excluded
            // because their speed is lowered on purpose.
            Assert.All(Walking().Where(e => !e.isFrozen), e => Assert.Equal(e.OriginalSpeed, e.speed));
            // At least one enemy has moved since the pause or has already left play.
            Assert.Contains(walking, e => !e.gameObject.activeSelf || e.transform.position != at[e]);
            game.Do("wait 30");
            Assert.Equal(2, ES2.Load<int>(Round));
        }
    }

    [Fact]
    public void J13_GameSpeedHiddenWithoutPremium()
    {
        using (var game = new Game())
        {
            // Without premium the speed button is hidden, so the press is refused with that
            // message and the time scale stays 1.
            Assert.Equal("SpeedButton is not shown\n", game.Do("wait 6", "press SpeedButton"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void J14_CollectAGem()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "press NextRound", "wait 30", "show");
            Assert.True(Game.Shown("Gem(Clone)"));
            string shown = game.Do("tap Gem(Clone)", "show");
            // One tap adds one gem to the 100 the game starts with, both saved and shown.
            Assert.Equal(101, Game.Gems);
            Assert.Equal("101", Game.TextOf("TotalGems"));
            Assert.Contains("sound: BubblePop", shown);
            game.Do("wait 1");
            Assert.False(Game.Shown("Gem(Clone)"));
            // A second read after the gem disappears shows it was counted only once.
            Assert.Equal(101, Game.Gems);
        }
    }

    [Fact]
    public void J15_CollectATowersCoins()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton");
            TowerCoins coins = BuildTests.TowerOn("Tile2").GetComponent<TowerCoins>();
            // The earned coins are set directly and the badge is shown by calling the tower, so no
            // waiting is needed for coins to build up.
            coins.CoinsEarned = 30;
            coins.ShowCoinsCollectFunction();
            game.Do("wait 1", "press CoinsCollect");
            // Collecting adds the 30 to the 150 left after the turret and clears both the counter
            // and its label, the badge's second child.
            Assert.Equal(150 + 30, Game.Coins);
            Assert.Equal(0, coins.CoinsEarned);
            Assert.Equal("0", coins.CoinsCollect.transform.GetChild(1).GetComponent<Text>().text);
            game.Do("wait 1");
            Assert.False(Game.Shown("CoinsCollect"));
        }
    }
}
