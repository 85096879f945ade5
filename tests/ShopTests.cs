/*
 * These tests drive the gem shop, quit window, rate prompt and launch-time windows through the
 * Game harness, and check balances, windows and PlayerPrefs. AssertBalance requires the stored
 * coin and gem counts to match the numbers shown in the UI. The starting balance is 250 coins and
 * 100 gems, and each expected balance is traced from there.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Fails if a stored value and its label disagree, not only if the value is wrong.
    /// </summary>
    static void AssertBalance(int coins, int gems)
    {
        Assert.Equal(coins, Game.Coins);
        Assert.Equal(gems, Game.Gems);
        Assert.Equal(coins.ToString(), Game.TextOf("TotalMoney"));
        Assert.Equal(gems.ToString(), Game.TextOf("TotalGems"));
    }

    [Fact]
    public void J16_GemShopConvertsGemsToCoins()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press AddGemsButton");
            Assert.True(Game.Shown("GemShop"));
            game.Do("press OpenGemsConversionButton");
            Assert.True(Game.Shown("GemConversion"));
            Assert.Equal("CONVERSIONS REMAINING: 3", Game.TextOf("GemConversionText"));

            // Package 2 turns all 100 gems into 1000 coins: 250 + 1000 = 1250 coins, 0 gems, and
            // one conversion used.
            game.Do("press CoinPackage2Button");
            AssertBalance(1250, 0);
            Assert.Equal("CONVERSIONS REMAINING: 2", Game.TextOf("GemConversionText"));

            // With 0 gems, package 1 is refused, so the balance and the stored count of 2 are
            // unchanged.
            game.Do("press CoinPackage1Button");
            Assert.True(Game.Shown("NotEnoughGems"));
            AssertBalance(1250, 0);
            Assert.Equal(2, PlayerPrefs.GetInt("GemConversion"));
        }
    }

    // Each package checks its own price; three conversions a launch, a fourth does nothing.
    [Fact]
    public void J16_PackagesCheckTheirPriceAndTheConversionsLeft()
    {
        using (var game = new Game())
        {
            // Package 3 costs more than the 100 gems held, so nothing changes.
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage3Button");
            Assert.True(Game.Shown("NotEnoughGems"));
            AssertBalance(250, 100);
            game.Do("press CloseNotEnoughGemsButton");

            // Each package 1 trades 20 gems for 200 coins: 250 + 600 = 850 coins and 100 − 60 = 40
            // gems.
            game.Do("press CoinPackage1Button", "press CoinPackage1Button", "press CoinPackage1Button");
            AssertBalance(850, 40);
            Assert.Equal("CONVERSIONS REMAINING: 0", Game.TextOf("GemConversionText"));

            // A fourth conversion is ignored without the NotEnoughGems window, even though 40 gems
            // remain.
            game.Do("press CoinPackage1Button");
            AssertBalance(850, 40);
            Assert.False(Game.Shown("NotEnoughGems"));
            Assert.Equal(0, PlayerPrefs.GetInt("GemConversion"));
        }
    }

    [Fact]
    public void J23_EscapeOpensQuitWindowAndQuittingCountsOnce()
    {
        using (var game = new Game())
        {
            // With time stopped (as by a pause) the window still zooms in, its text grows and it zooms out
            game.Do("wait 6");
            // Time is stopped here and restored after the window closes, so the later steps run at
            // normal speed.
            Time.timeScale = 0f;
            game.Do("key escape", "wait 0.5");
            UIAnimations window = Game.Get<UIAnimations>("QuiteGameWindow");
            Assert.Equal(1f, window.GetComponent<CanvasGroup>().alpha);
            // The text animation is started directly and must finish with the window at full
            // scale.
            window.StartCoroutine(window.TextAnimation());
            game.Do("wait 5.2");
            Assert.Equal(1f, window.transform.localScale.x);
            window.ZoomOut();
            game.Do("wait 0.5");
            Assert.False(Game.Shown("QuiteGameWindow"));
            Time.timeScale = 1f;

            game.Do("key escape");
            Assert.True(Game.Shown("QuiteGameWindow"));
            // Opening the window does not count yet; only pressing QuitGameButton raises
            // PremiumDeathCount to 1.
            Assert.Equal(0, PlayerPrefs.GetInt("PremiumDeathCount"));
            game.Do("press QuitGameButton");
            Assert.True(Engine.Quitting);
            Assert.Equal(1, PlayerPrefs.GetInt("PremiumDeathCount"));
        }
    }

    [Fact]
    public void J24_RateStoresBonusAndDontAskAgain()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press MenuButton", "press RateButton");
            Assert.True(Game.Shown("Review"));
            game.Do("press DontAskAgainButton");
            // Choosing don't ask again stores the flag but gives no coins.
            Assert.Equal(1, PlayerPrefs.GetInt("RateDontAskAgain"));
            AssertBalance(250, 100);
            game.Do("show");

            // The bonus goes to the balance and its save
            game.Do("press RateButton", "press AddBonusCoinsButton");
            Assert.Contains("log: OpenURL itms-apps://", game.Do("show"));
            // The rating bonus adds 500 coins: 250 + 500 = 750.
            AssertBalance(750, 100);
            Assert.Equal(1, PlayerPrefs.GetInt("RateDontAskAgain"));
        }
    }

    [Fact]
    public void J25_RareGemsWindowUntilClosedThenPremiumAfterFourDeaths()
    {
        using (var game = new Game())
        {
            game.Do("wait 6");
            // The window appears on the first launch and again on the second, because it was not
            // closed.
            Assert.True(Game.Shown("RareGemsWindow"));
            game.Do("quit");

            game.Relaunch();
            game.Do("wait 6");
            Assert.True(Game.Shown("RareGemsWindow"));
            game.Do("press CloseRareGemsWindowButton", "quit");

            // Each quit adds one: the quits after launches 1 and 2 give 2 at launch 3, and 3 at
            // launch 4, with neither window shown.
            for (int count = 2; count <= 3; count++)
            {
                game.Relaunch();
                game.Do("wait 6");
                Assert.False(Game.Shown("RareGemsWindow"));
                Assert.False(Game.Shown("PremiumWindow1") || Game.Shown("PremiumWindow2"));
                Assert.Equal(count, PlayerPrefs.GetInt("PremiumDeathCount"));
                game.Do("quit");
            }

            // After the fourth quit, this launch shows a premium window and resets the count to 0.
            game.Relaunch();
            game.Do("wait 6");
            Assert.True(Game.Shown("PremiumWindow1") || Game.Shown("PremiumWindow2"));
            Assert.Equal(0, PlayerPrefs.GetInt("PremiumDeathCount"));
        }
    }
}
