using Xunit;

public class LaunchTests
{
    [Fact]
    public void J1_FirstLaunchShowsTheSavedDefaults()
    {
        using (var game = new Game())
        {
            game.Do("wait 8");
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("250", Game.TextOf("TotalMoney"));
            Assert.Equal("100", Game.TextOf("TotalGems"));
            Assert.Equal(250, Game.Coins);
            Assert.Equal(100, Game.Gems);
            Assert.Equal("meadow_island", UnityEngine.PlayerPrefs.GetString("map"));
            Assert.Contains("GUI:", game.Do("show"));
        }
    }
}
