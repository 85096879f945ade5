/*
 * Plays scripted games to check choosing tiles, building every tower kind, upgrading, adding perks
 * and selling. Each test opens its own Game, drives it with commands through Do, then reads button
 * states, texts, coins, gems, tile tags and the saved tower count. Coin and gem totals are traced
 * from the starting 250 coins, so one step's price can be derived from another test's numbers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// A shared opening that waits for the game to start and buys the second coin package in the
    /// gem conversion panel. After it the coins stand at 1250 and the gems at 0, as J3 and J8 rely
    /// on.
    /// </summary>
    internal static readonly string[] Convert = { "wait 6", "press AddCoinsButton", "press CoinPackage2Button", "press CloseGemConversionButton" };

    /// <summary>
    /// A built tower is the tile's last child. An empty tile, or a last child without TowerMain,
    /// gives null.
    /// </summary>
    internal static TowerMain TowerOn(string tile)
    {
        Transform t = Game.Obj(tile).transform;
        return t.childCount > 0 ? t.GetChild(t.childCount - 1).GetComponent<TowerMain>() : null;
    }

    /// <summary>
    /// Whether a button is interactable is how these tests see whether something can be afforded or
    /// built.
    /// </summary>
    static bool On(string button) => Game.Get<Button>(button).interactable;

    [Fact]
    public void J2_ChooseATileAndBrowseTheWeapons()
    {
        using (var game = new Game())
        {
            // A free tile opens the build panel on the turret with a yellow range disc, and the
            // army choice stays hidden.
            string shown = game.Do("wait 6", "tap Tile1", "show");
            Assert.True(Game.Shown("BuildUI"));
            Assert.Contains("TurretInfoText", shown);
            Assert.Contains("range disc: yellow", shown);
            Assert.True(On("BuildTurretButton"));
            Assert.False(Game.Shown("ArmySelect"));

            game.Do("press LaserInfo");
            Assert.True(Game.Shown("LaserInfoText"));
            Assert.False(Game.Shown("TurretInfoText"));
            Assert.Equal("LOW FIRERATE\nHIGH DAMAGE", Game.TextOf("BuildDescriptionBubbleText"));

            // Each press of the rotate button turns the preview 90 degrees about y. One press
            // gives 90, and four give 360, read back as 0.
            game.Do("press FreezerInfo", "press RotateTowerButton");
            Assert.Equal(90f, Game.Obj("FreezerModel").transform.localEulerAngles.y, 1);
            game.Do("press RotateTowerButton", "press RotateTowerButton", "press RotateTowerButton");
            Assert.Equal(0f, Game.Obj("FreezerModel").transform.localEulerAngles.y, 1);

            game.Do("press WeaponTabButton2", "press SuperTurretInfo");
            Assert.True(Game.Shown("SuperTurretInfoText"));
            // With the starting 250 coins the super turret cannot be built, but the bubble gun
            // can.
            Assert.False(On("BuildSuperTurretButton"));
            game.Do("press BubblegunInfo");
            Assert.True(On("BuildBubblegunButton"));

            game.Do("press ArmyTabButton");
            Assert.True(Game.Shown("DeployArmyButton"));
            Assert.False(Game.Shown("SuperTurretInfo"));
            game.Do("press WeaponTabButton", "press TurretInfo");
            Assert.True(Game.Shown("TurretInfo"));

            // Tile4 shows a red disc and refuses to build. Its button is off, pressing it only
            // reports that, and both the tile and the 250 coins stay unchanged.
            shown = game.Do("tap Tile4", "show");
            Assert.Contains("range disc: red", shown);
            Assert.False(On("BuildTurretButton"));
            Assert.Contains("BuildTurretButton is not interactable", game.Do("press BuildTurretButton"));
            Assert.Equal(0, Game.Obj("Tile4").transform.childCount);
            Assert.Equal(250, Game.Coins);

            // A mouse click (no touch, as on a desktop) chooses a tile too
            Vector3 at = Camera.main.WorldToScreenPoint(Game.Obj("Tile2").transform.position);
            Input.SetMouse(at, true, false);
            game.Do("wait 0.1");
            Input.SetMouse(at, false, false);
            game.Do("wait 0.2");
            Assert.True(On("BuildTurretButton"));

            // The bubble gun's button follows the coins while its panel is open
            game.Do("press BuildTurretButton", "tap Tile3", "press WeaponTabButton2", "press BubblegunInfo");
            Assert.False(On("BuildBubblegunButton"));
            game.Do("press AddCoinsButton", "press CoinPackage2Button", "press CloseGemConversionButton");
            Assert.True(On("BuildBubblegunButton"));
        }
    }

    [Fact]
    public void J3_BuildEachOfTheSevenKinds()
    {
        using (var game = new Game())
        {
            game.Do(Convert);
            // Five towers bought from 1250 coins leave 50, so together they cost 1200.
            game.Do("tap Tile2", "press BuildTurretButton",
                "tap Tile3", "press LaserInfo", "press BuildLaserButton",
                "tap Tile5", "press MissileInfo", "press BuildMissileButton",
                "tap Tile12", "press FreezerInfo", "press BuildFreezerButton",
                "tap Tile1", "press WeaponTabButton2", "press SuperTurretInfo", "press BuildSuperTurretButton");
            string shown = game.Do("show");
            Assert.Equal(50, Game.Coins);
            Assert.Equal("50", Game.TextOf("TotalMoney"));
            Assert.Contains("Start the round by tapping Begin Round", shown);
            // Each tile must hold the right kind, be tagged BuiltTile and have its tower listed in
            // UniqueObjectManager.CreatedObjects. The save then counts five towers.
            var expected = new[] { ("Tile2", "Turret"), ("Tile3", "Laser"), ("Tile5", "Missile"), ("Tile12", "Freezer"), ("Tile1", "Superturret") };
            foreach (var (tile, kind) in expected)
            {
                Assert.Equal(kind, TowerOn(tile)?.TowerName);
                Assert.Equal("BuiltTile", Game.Obj(tile).tag);
                Assert.Contains(TowerOn(tile).gameObject, UniqueObjectManager.CreatedObjects);
            }
            Assert.Equal(5, ES2.Load<int>("towers.es?tag=count"));
        }
        using (var game = new Game())
        {
            game.Do(Convert);
            // Two presses of rotate give the flamethrower a yaw of 2 * 90 = 180 degrees. The two
            // towers spend 300 and 250 of the 1250 coins, leaving 700.
            game.Do("tap Tile5", "press WeaponTabButton2", "press FlameThrowerInfo", "press RotateTowerButton", "press RotateTowerButton",
                "press BuildFlameThrowerButton",
                "tap Tile12", "press WeaponTabButton2", "press BubblegunInfo", "press BuildBubblegunButton");
            Assert.Equal(1250 - 300 - 250, Game.Coins);
            Assert.Equal("Flamethrower", TowerOn("Tile5")?.TowerName);
            Assert.Equal(180f, TowerOn("Tile5").transform.eulerAngles.y, 1);
            Assert.Equal("Bubblegun", TowerOn("Tile12")?.TowerName);
            Assert.Equal("BuiltTile", Game.Obj("Tile12").tag);
            // Only 2 are saved, so this game did not start with the first game's five towers.
            Assert.Equal(2, ES2.Load<int>("towers.es?tag=count"));
        }
    }

    [Fact]
    public void J7_UpgradeATowerToTheTopLevel()
    {
        using (var game = new Game())
        {
            game.Do(Convert);
            // The first upgrade offers level 2 for 150 coins, with a 50-coin refund, 5 seconds of
            // work and damage rising from 20 to 30.
            game.Do("tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 1.5");
            Assert.Equal("UPGRADE TO LEVEL 2?", Game.TextOf("UpgradeLevel"));
            Assert.Equal("150", Game.TextOf("UpgradePrice"));
            Assert.Equal("50", Game.TextOf("RefundAmount"));
            Assert.Equal("5s", Game.TextOf("UpgradeTime"));
            Assert.Equal("UPGRADE", Game.TextOf("UpgradeButtonText"));
            Assert.Equal(20f, Game.Get<Slider>("DamageCurrentValue").value, 0);
            Assert.Equal(30f, Game.Get<Slider>("DamageUpgradeValue").value, 0);

            // The turret costs 100, since in J9 selling it with this 50-coin refund leaves 200 of
            // 250. So 1250 - 100 - 150 = 1000, and 3 seconds into the 5-second upgrade the tower
            // is still level 1.
            game.Do("press UpgradeButton", "wait 3");
            Assert.Equal(1000, Game.Coins);
            Assert.True(TowerOn("Tile2").GetComponent<TowerUpgrade>().upgrading);
            Assert.True(Game.Shown("UpgradeBar"));
            Assert.Equal(1, TowerOn("Tile2").level);

            // Three more seconds pass the 5-second mark, so the tower is level 2. The tile still
            // has one child, so the upgraded tower took the old one's place.
            string shown = game.Do("wait 3", "show");
            Assert.Equal(2, TowerOn("Tile2").level);
            Assert.Equal(1, Game.Obj("Tile2").transform.childCount);
            Assert.Contains("Your Turret has completed it's upgrade!", shown);
            Assert.Equal("UPGRADE TO LEVEL 3?", Game.TextOf("UpgradeLevel"));

            // The level-3 upgrade costs 250 (1000 down to 750) and completes within 11 seconds.
            // Level 3 is the top, so the button reads MAX LEVEL and is off.
            game.Do("press UpgradeButton", "wait 11");
            Assert.Equal(750, Game.Coins);
            Assert.Equal(3, TowerOn("Tile2").level);
            Assert.Equal("MAX LEVEL", Game.TextOf("UpgradeButtonText"));
            Assert.False(On("UpgradeButton"));

            // The top-level tower chosen right after one that is upgrading shows MAX LEVEL, not the instant upgrade
            game.Do("tap Tile3", "press BuildTurretButton", "tap Tile3", "press OpenUpgradeButton", "wait 1", "press UpgradeButton",
                "tap Tile2", "press OpenUpgradeButton", "wait 1");
            Assert.True(Game.Shown("UpgradeButton"));
            Assert.False(Game.Shown("InstantUpgradeButton"));
        }
    }

    [Fact]
    public void J8_InstantUpgradeWithGemsAndItsRefusal()
    {
        using (var game = new Game())
        {
            // Finishing the running upgrade with gems leaves 98 gems and puts the tower at level 2
            // at once.
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 1",
                "press UpgradeButton", "press InstantUpgradeButton");
            Assert.Equal(98, Game.Gems);
            Assert.Equal("98", Game.TextOf("TotalGems"));
            Assert.Equal(2, TowerOn("Tile2").level);
        }
        using (var game = new Game())
        {
            game.Do(Convert);
            game.Do("tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 1",
                "press UpgradeButton", "press InstantUpgradeButton");
            // Convert left no gems, so the instant upgrade is refused and the normal upgrade keeps
            // running at level 1.
            Assert.True(Game.Shown("NotEnoughGems"));
            Assert.Equal(0, Game.Gems);
            Assert.Equal(1, TowerOn("Tile2").level);
            Assert.True(TowerOn("Tile2").GetComponent<TowerUpgrade>().upgrading);
        }
    }

    [Fact]
    public void J9_SellATower()
    {
        using (var game = new Game())
        {
            // Selling gives back the 50-coin refund: 250 - 100 + 50 = 200. The tile returns to
            // BuildTile, the save counts no towers, and the tile can be built on again.
            game.Do("wait 6", "tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 2", "press DeleteButton", "wait 0.5");
            Assert.Equal(200, Game.Coins);
            Assert.Equal("200", Game.TextOf("TotalMoney"));
            Assert.Equal(0, Game.Obj("Tile2").transform.childCount);
            Assert.Equal("BuildTile", Game.Obj("Tile2").tag);
            Assert.Equal(0, ES2.Load<int>("towers.es?tag=count"));
            game.Do("tap Tile2");
            Assert.True(Game.Shown("BuildUI"));
        }
        // A laser, and a turret sold as soon as its panel opens: no exception
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile3", "press LaserInfo", "press BuildLaserButton", "tap Tile3", "press OpenUpgradeButton", "wait 2",
                "press DeleteButton", "tap Tile2", "press TurretInfo", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton",
                "press DeleteButton");
            // Both sales leave 100 coins, and the log over the next 2 seconds must hold no
            // exception.
            Assert.Equal(100, Game.Coins);
            Assert.DoesNotContain("Exception", game.Do("wait 2", "show"));
        }
    }

    [Fact]
    public void J10_PerksAndTheTooFewGemsRefusal()
    {
        using (var game = new Game())
        {
            // The first coin package is bought here instead of Convert, so gems remain for perks,
            // and three towers are built.
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage1Button", "press CloseGemConversionButton",
                "tap Tile2", "press BuildTurretButton", "tap Tile3", "press LaserInfo", "press BuildLaserButton",
                "tap Tile12", "press FreezerInfo", "press BuildFreezerButton");
            Perks perks = Game.Obj("Build").GetComponent<Perks>();

            // Two perks on the turret leave 70 gems. The turret's panel offers laser, air and
            // freeze-laser perks, and the first two are now marked added.
            game.Do("tap Tile2", "press OpenUpgradeButton", "wait 1", "press AddLaserPerkButton", "press AddAirPerkButton");
            Assert.Equal(70, Game.Gems);
            Assert.Equal("70", Game.TextOf("TotalGems"));
            TowerPerks owned = TowerOn("Tile2").GetComponent<TowerPerks>();
            Assert.True(owned.Laser && owned.Air && !owned.FreezeLaser);
            Assert.Equal("PERK ADDED", Game.TextOf("AddLaserPerkButtonText"));
            Assert.Equal("PERK ADDED", Game.TextOf("AddAirPerkButtonText"));
            Assert.Equal("ADD PERK", Game.TextOf("AddFreezeLaserPerkButtonText"));
            Assert.True(perks.LaserSection.activeSelf && perks.AirSection.activeSelf && perks.FreezeLaserSection.activeSelf);

            // The laser tower's panel offers only the freeze-laser perk.
            game.Do("tap Sea", "tap Tile3", "press OpenUpgradeButton", "wait 1");
            Assert.True(perks.FreezeLaserSection.activeSelf);
            Assert.False(perks.LaserSection.activeSelf || perks.AirSection.activeSelf || perks.NoPerksSection.activeSelf);

            // The freezer has no perks, so the no-perks text shows instead.
            game.Do("tap Sea", "tap Tile12", "press OpenUpgradeButton", "wait 1");
            Assert.True(Game.Shown("NoPerksText"));
            Assert.False(perks.FreezeLaserSection.activeSelf);
        }
        using (var game = new Game())
        {
            game.Do(Convert);
            // After Convert there are no gems, so the laser perk is refused and not added.
            game.Do("tap Tile2", "press BuildTurretButton", "tap Tile2", "press OpenUpgradeButton", "wait 1", "press AddLaserPerkButton");
            Assert.True(Game.Shown("NotEnoughGems"));
            Assert.Equal(0, Game.Gems);
            Assert.False(TowerOn("Tile2").GetComponent<TowerPerks>().Laser);
        }
    }
}
