/*
 * Plays scripted games to check the army: deploying the soldiers, their falling and healing,
 * training and upgrading them, and the intro tutorial and army info panel. Each test opens its own
 * Game and drives it through Do with commands such as waits, taps and button presses. It then
 * reads the live soldier components, coins, on-screen texts and saved values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArmyTests
{
    /// <summary>
    /// Only objects active in the hierarchy count, so the totals checked below are the soldiers
    /// actually in play.
    /// </summary>
    static soldier[] Soldiers() => Engine.Objects.Select(o => o.GetComponent<soldier>()).Where(s => s != null && s.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void J11_ArmyDeployHealAddSoldierAndTrain()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press NextRound", "wait 8", "tap Tile1", "press ArmyTabButton", "press DeployArmyButton");
            Assert.Equal(5, Soldiers().Length);
            // The third argument rounds both values to one decimal place, so each soldier must
            // stand at x = 1.0.
            Assert.All(Soldiers(), s => { Assert.True(s.deploy); Assert.Equal(1f, s.transform.position.x, 1); });

            // One more soldier, trained while the army is out, joins it fallen and is healed with it
            int coins = Game.Coins;
            game.Do("press AddSoldierInfo", "press AddSoldierButton");
            Assert.Equal(coins - 200, Game.Coins);
            string shown = game.Do("wait 15", "show");
            Assert.Contains("sound: SoldierImpactSound", shown);
            Assert.All(Soldiers(), s => Assert.True(s.dead));
            Assert.Equal("HEALING", Game.TextOf("DeployArmyButtonText"));
            // The saved tree health must stay above 1000 - 5 * 50 = 750.
            Assert.True(ES2.Load<int>(RoundTests.TreeHealth) > 1000 - 5 * 50);

            // Sixteen waits of 2 seconds give 32 seconds for healing. Every show output is joined,
            // so the ready message is found whichever wait printed it.
            shown = string.Concat(Enumerable.Range(0, 16).Select(i => game.Do("wait 2", "show")));
            Assert.Equal("x 6", Game.TextOf("SoldierCountText"));
            Assert.Equal("DEPLOY ARMY", Game.TextOf("DeployArmyButtonText"));
            Assert.Contains("Your army is now ready to be deployed again!", shown);
            Assert.Equal(6, Soldiers().Length);
            Assert.All(Soldiers(), s => Assert.Equal("soldier", s.tag));

            coins = Game.Coins;
            game.Do("tap Sea", "tap Tile1", "press ArmyTabButton", "press UpgradeSoldierDamageInfo", "press UpgradeArmyButton");
            Assert.Equal(coins - 50, Game.Coins);
            // The army upgrade paid for above, at 50 coins, finishes within 31 seconds.
            game.Do("wait 31");
            Assert.Equal("2", Game.TextOf("ArmyLevelText"));
            Assert.All(Soldiers(), s => Assert.Equal(100, s.damage));
        }
    }

    // A soldier who meets no enemy falls at the far end of the track, and the army heals
    [Fact]
    public void AnArmyThatMeetsNoEnemyFallsAtTheFarEndAndHeals()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile1", "press ArmyTabButton", "press DeployArmyButton", "wait 40");
            Assert.All(Soldiers(), s => Assert.True(s.dead));
            Assert.Equal("HEALING", Game.TextOf("DeployArmyButtonText"));
            // Within another 31 seconds the fallen army has healed and can be deployed again.
            game.Do("wait 31");
            Assert.Equal("DEPLOY ARMY", Game.TextOf("DeployArmyButtonText"));
        }
    }

    [Fact]
    public void J27_IntroTutorialAndArmyInfo()
    {
        using (var game = new Game())
        {
            game.Do("wait 6");
            Assert.True(Game.Shown("IntroTutorial"));
            // Tapping a tile closes the intro tutorial and brings up the next hint.
            string shown = game.Do("tap Tile1", "show");
            Assert.False(Game.Shown("IntroTutorial"));
            Assert.Contains("Tap the yellow build button", shown);

            game.Do("tap Sea", "press ArmyInfoButton");
            Assert.True(Game.Shown("ArmyInfoUI"));
            game.Do("press ArmyInfoCloseButton", "wait 1");
            Assert.False(Game.Shown("ArmyInfoUI"));
        }
    }
}
