/*
 * Rule-level checks run with enemies placed by hand instead of real waves: button affordability,
 * how enemies scale by round, which targets towers choose, downing flyers, stacked freezes with
 * pause and a tower restored after quitting. Put takes a pooled enemy or a new flyer, places it,
 * tags it and sets its speed, so a test controls exactly what each tower sees. Short waits,
 * usually 0.1 s, give the towers a frame to react before the checks run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// True when the button accepts presses.
    /// </summary>
    static bool On(string button) => Game.Get<Button>(button).interactable;
    static EnemyWaves Waves => Game.Get<EnemyWaves>("EnemyWaves");

    // A pooled ground enemy (or a new flyer) standing still at a spot, tagged as in play.
    static Enemy Put(int pool, Vector3 at, float distance = 100, float speed = 1, bool alive = false)
    {
        // A negative pool index makes a new flyer from the first special enemy; any other index
        // reuses that pooled ground enemy.
        GameObject o = pool < 0 ? Object.Instantiate(Waves.SpecialEnemies[0]) : Waves.EnemyPoolObjects[pool];
        Enemy e = o.GetComponent<Enemy>();
        o.transform.position = at;
        o.tag = "enemy";
        o.SetActive(true);
        e.alive = alive;
        e.distance = distance;
        // Both speeds are set so that a restore after a freeze or pause goes back to the chosen
        // speed; with speed 0 the enemy stays where it was put.
        e.speed = e.OriginalSpeed = speed;
        return e;
    }

    /// <summary>
    /// Raises the point 0.22 above the tile, the height the spawn points also use, and shifts it
    /// along z by dz.
    /// </summary>
    static Vector3 At(string tile, float dz = 0) => Game.Obj(tile).transform.position + new Vector3(0, 0.22f, dz);

    [Fact]
    public void BuildButtonsAreOnOnlyWhileCoinsCoverTheCost()
    {
        using (var game = new Game())
        {
            // With the 250 starting coins the missile is affordable; once the turret leaves 150,
            // the laser, missile, super turret and bubblegun are not.
            game.Do("wait 6", "tap Tile1", "press MissileInfo");
            Assert.True(On("BuildMissileButton"));
            game.Do("press TurretInfo", "press BuildTurretButton", "tap Tile3");
            Assert.True(On("BuildTurretButton"));
            Assert.False(On("BuildLaserButton"));
            Assert.False(On("BuildMissileButton"));
            game.Do("press WeaponTabButton2", "press BubblegunInfo");
            Assert.False(On("BuildSuperTurretButton"));
            Assert.False(On("BuildBubblegunButton"));

            // Buying the second coin package turns on the two dearest buttons.
            game.Do("press AddCoinsButton", "press CoinPackage2Button", "press CloseGemConversionButton");
            Assert.True(On("BuildSuperTurretButton"));
            Assert.True(On("BuildFlameThrowerButton"));
        }
    }

    [Fact]
    public void EnemiesScaleByRoundInResetEnemy()
    {
        using (var game = new Game())
        {
            game.Do("wait 6");
            EnemyWaves w = Waves;
            // Past round ten the health grows less and the speed more.
            var expected = new[] { (1, 100f, 1f), (2, 100f, 1.1f), (3, 200f, 1.2f), (4, 230f, 1.3f), (11, 253f, 2f) };
            foreach (var (round, health, speed) in expected)
            {
                w.WaveLevel = round;
                // ResetEnemy rewrites the whole pool for the current WaveLevel, and values are
                // compared to three decimals.
                w.ResetEnemy();
                Assert.All(w.EnemyPoolObjects, o =>
                {
                    Assert.Equal(health, o.GetComponent<Enemy>().OriginalHealth, 3);
                    Assert.Equal(speed, o.GetComponent<Enemy>().OriginalSpeed, 3);
                });
            }
        }
    }

    [Fact]
    public void TargeterTakesTheNearestToTheTreeAndAirByItsRules()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage1Button", "press CloseGemConversionButton",
                "tap Tile2", "press BuildTurretButton", "tap Tile3", "press LaserInfo", "press BuildLaserButton", "tap Sea");
            Targeter gun = BuildTests.TowerOn("Tile2").GetComponent<Targeter>();
            Targeter laser = BuildTests.TowerOn("Tile3").GetComponent<Targeter>();

            // A ground enemy at distance 60 and a flyer at distance 100 stand on the laser's tile;
            // the laser takes the flyer even though it is further along.
            Put(0, At("Tile3"), 60, 0, true);
            game.Do("wait 0.1");
            Enemy flyer = Put(-1, At("Tile3"), 100, 0, true);
            game.Do("wait 0.2");
            Assert.Equal(flyer.gameObject, laser.TheTarget);
            // A flyer taken out of play leaves the list, and the ground enemy is next.
            flyer.gameObject.SetActive(false);
            game.Do("wait 0.1");
            Assert.Equal(Waves.EnemyPoolObjects[0], laser.TheTarget);

            // Three ground enemies on the turret's tile at distances 50, 70 and 20; the one at 20
            // must be first in badguys, whatever order they arrived in.
            Put(1, At("Tile2"), 50, 0, true);
            game.Do("wait 0.1");
            Put(3, At("Tile2"), 70, 0, true);
            game.Do("wait 0.1");
            Enemy near = Put(2, At("Tile2"), 20, 0, true);
            Enemy air = Put(-1, At("Tile2"), 100, 0, true);
            game.Do("wait 0.1");
            // Without the air perk the turret does not list flyers; after buying it, a newly
            // placed flyer is listed.
            Assert.DoesNotContain(air.gameObject, gun.airenemies);

            game.Do("tap Tile2", "press OpenUpgradeButton", "press AddAirPerkButton");
            Enemy air2 = Put(-1, At("Tile2"), 100, 0, true);
            game.Do("wait 0.1");
            Assert.Contains(air2.gameObject, gun.airenemies);
            Assert.Equal(near.gameObject, gun.badguys[0]);
        }
    }

    // Missiles and turret shots aim at a flyer's plane body, and bring it down there
    [Fact]
    public void MissilesAndAirPerkShotsBringDownAFlyer()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage1Button", "press CloseGemConversionButton",
                "tap Tile5", "press MissileInfo", "press BuildMissileButton", "tap Tile2", "press TurretInfo", "press BuildTurretButton",
                "tap Tile2", "press OpenUpgradeButton", "press AddAirPerkButton", "tap Sea");
            // One flyer is within the air-perk turret's reach on Tile1, the other 3 units off
            // Tile5 for the missile tower.
            Enemy shot = Put(-1, At("Tile1"), 100, 0, true);
            Enemy missiled = Put(-1, At("Tile5", -3), 100, 0, true);
            game.Do("wait 5");
            // Unity's == treats a destroyed object as null, so both flyers must have been
            // destroyed, and the two kills counted.
            Assert.True(shot == null && missiled == null);
            Assert.Equal(2, PlayerPrefs.GetInt("EnemiesKilled"));
        }
    }

    [Fact]
    public void FreezesStackToAFloorAndThePauseGivesTheFrozenSpeedBack()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile12", "press FreezerInfo", "press BuildFreezerButton", "tap Sea");
            // One enemy stands 1.5 off the freezer's tile, the other far away as a control that
            // must never be slowed.
            Vector3 inside = At("Tile12", 1.5f), away = new Vector3(20, 0.22f, 20);
            Enemy e = Put(0, inside);
            Enemy other = Put(1, away);
            game.Do("wait 0.1");
            Assert.True(e.isFrozen);
            // A first freeze halves speed 1 to 0.5 for about two seconds.
            Assert.Equal(0.5f, e.speed, 3);
            Assert.InRange(e.FrozenTime, 1.8f, 2f);

            e.transform.position = away;
            game.Do("wait 0.1");
            e.transform.position = inside;
            game.Do("wait 0.1");
            // Leaving and coming back stacks a second freeze: speed 0.25 and about four seconds
            // frozen.
            Assert.Equal(0.25f, e.speed, 3);
            Assert.InRange(e.FrozenTime, 3.6f, 4f);
            float left = e.FrozenTime;

            e.transform.position = away;
            game.Do("wait 0.1");
            e.transform.position = inside;
            game.Do("wait 0.1");
            // A third entry stays at the 0.25 floor and does not add time, so FrozenTime has kept
            // counting down.
            Assert.Equal(0.25f, e.speed, 3);
            Assert.True(e.FrozenTime < left);

            e.transform.position = away;
            game.Do("press PauseButton");
            // Pausing sets speed to 0 and stops the freeze timer; resuming gives back the frozen
            // 0.25, not the original 1.
            Assert.Equal(0f, e.speed);
            left = e.FrozenTime;
            game.Do("wait 2");
            Assert.Equal(left, e.FrozenTime);
            game.Do("press PauseButton");
            Assert.Equal(0.25f, e.speed, 3);
            Assert.Equal(1f, other.speed, 3);

            game.Do("wait 5");
            // After the freeze runs out the enemy thaws and returns to speed 1.
            Assert.False(e.isFrozen);
            Assert.Equal(1f, e.speed, 3);
        }
    }

    [Fact]
    public void TheTreeFallsOnceAtZero()
    {
        using (var game = new Game())
        {
            game.Do("wait 6");
            // Tree health 100 is saved and the game relaunched so it starts round 1 with that low
            // value.
            ES2.Save(100, RoundTests.TreeHealth);
            game.Relaunch();
            game.Do("wait 6");
            int deaths = PlayerPrefs.GetInt("PremiumDeathCount");
            game.Do("press NextRound", "wait 40");
            Assert.True(Game.Shown("GameOverUI"));
            // Five enemies at 50 each would take 250 off 100, yet the tree must stop at 0 and the
            // death count rise exactly once.
            Assert.Equal(0, ES2.Load<int>(RoundTests.TreeHealth));
            Assert.Equal(deaths + 1, PlayerPrefs.GetInt("PremiumDeathCount"));
        }
    }

    [Fact]
    public void AnUpgradedFlamethrowerComesBackWithItsLevelFacingAndCoins()
    {
        using (var game = new Game())
        {
            // Three coin packages pay for a flamethrower turned twice, its instant upgrade to
            // level 2 and a later turret.
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage1Button", "press CoinPackage1Button", "press CoinPackage1Button",
                "press CloseGemConversionButton", "tap Tile5", "press WeaponTabButton2", "press FlameThrowerInfo",
                "press RotateTowerButton", "press RotateTowerButton", "press BuildFlameThrowerButton",
                "tap Tile5", "press OpenUpgradeButton", "press UpgradeButton", "press InstantUpgradeButton", "tap Sea");
            Assert.Equal(2, BuildTests.TowerOn("Tile5").level);
            BuildTests.TowerOn("Tile5").GetComponent<TowerCoins>().CoinsEarned = 30;
            // A turret is built on Tile2 just before quitting, so the flamethrower is saved
            // alongside a later build.
            game.Do("tap Tile2", "press WeaponTabButton", "press TurretInfo", "press BuildTurretButton", "quit");

            game.Relaunch();
            game.Do("wait 6");
            TowerMain t = BuildTests.TowerOn("Tile5");
            Assert.Equal("Flamethrower", t?.TowerName);
            Assert.Equal(2, t.level);
            // Two turns give the 180-degree facing, checked to one decimal after the relaunch.
            Assert.Equal(180f, t.transform.eulerAngles.y, 1);
            Assert.Equal(30, t.GetComponent<TowerCoins>().CoinsEarned);
            Assert.Equal("BuiltTile", Game.Obj("Tile5").tag);
        }
    }
}
