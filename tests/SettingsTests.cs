/*
 * Each test starts a Game, drives it with script commands such as wait, press, tap, drag, quit and
 * show, and then checks scene objects, PlayerPrefs and the text that show returns. The first test
 * turns all five sound and bubble toggles off, turns AllSounds back on, relaunches, and plays a
 * round to confirm that the saved choices are restored and still silence weapon sounds. The
 * leaderboard tests set Social stubs to decide whether sign-in succeeds, then check the button
 * text, the stored flag and the reported best round. The notification tests read the active rows
 * through Rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// This is re-evaluated on each access, so checks made after Relaunch look the Sounds object up
    /// again instead of reusing one found earlier.
    /// </summary>
    static Sounds SoundFlags => Game.Get<Sounds>("Sounds");

    [Fact]
    public void J17_SettingsAreStoredAppliedAndShownAgain()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press MenuButton");
            string[] toggles = { "BackgroundMusicToggle", "EnemySoundsToggle", "WeaponSoundsToggle", "AllSoundsToggle", "WeaponBubbleToggle" };
            // All five toggles start on, and each assert message names the toggle that fails.
            Assert.All(toggles, t => Assert.True(Game.Get<UnityEngine.UI.Toggle>(t).isOn, t));

            // Each toggle is pressed once, turning it off, and the keys below then read 1. This
            // shows that 1 is stored for off and, as the check after re-enabling AllSounds shows,
            // 2 for on.
            game.Do(toggles.Select(t => "press " + t).ToArray());
            // The near-zero volume check on the camera's AudioSource comes after this wait.
            game.Do("wait 1.2");
            foreach (string key in new[] { "AmbientMusic", "EnemySounds", "WeaponSounds", "AllSounds", "WeaponBubble" })
                Assert.True(PlayerPrefs.GetInt(key) == 1, key);
            Assert.True(Camera.main.GetComponent<AudioSource>().volume < 0.01f);
            Assert.False(SoundFlags.BackgroundMusic || SoundFlags.EnemySounds || SoundFlags.WeaponSounds);
            Assert.True(AudioListener.pause);
            Assert.False(Game.Get<GlobalScript>("GlobalScript").WeaponBubble);

            // Only AllSounds is turned back on. The expected toggle states after relaunch are
            // therefore false, false, false, true, false.
            game.Do("press AllSoundsToggle");
            Assert.Equal(2, PlayerPrefs.GetInt("AllSounds"));
            Assert.False(AudioListener.pause);
            game.Do("quit");

            // The saved preferences must carry over: weapon sounds and the weapon bubble stay off
            // in the new launch.
            game.Relaunch();
            game.Do("wait 6");
            Assert.False(SoundFlags.WeaponSounds);
            Assert.False(Game.Get<GlobalScript>("GlobalScript").WeaponBubble);
            game.Do("press MenuButton");
            Assert.Equal(new[] { false, false, false, true, false }, toggles.Select(t => Game.Get<UnityEngine.UI.Toggle>(t).isOn).ToArray());

            // Gems are converted to coins first so four towers can be built. One 20-second round
            // then runs, and heard collects the output of the final show.
            string heard = game.Do("press CloseMenuButton", "press AddCoinsButton", "press CoinPackage2Button", "press CloseGemConversionButton",
                "tap Tile2", "press BuildTurretButton", "tap Tile12", "press LaserInfo", "press BuildLaserButton",
                "tap Tile5", "press FreezerInfo", "press RotateTowerButton", "press RotateTowerButton", "press BuildFreezerButton",
                "tap Tile3", "press WeaponTabButton2", "press BubblegunInfo", "press RotateTowerButton", "press RotateTowerButton",
                "press BuildBubblegunButton", "press NextRound", "wait 20", "show");
            Assert.Contains("Tile2 (Turret 1)", heard);
            Assert.Contains("Tile3 (Bubblegun 1)", heard);
            Assert.Contains("Tile5 (Freezer 1)", heard);
            Assert.Contains("Tile12 (Laser 1)", heard);
            // EnemyDeathSound is expected even though EnemySounds is off, while none of the three
            // weapon firing sounds may appear.
            Assert.Contains("sound: EnemyDeathSound", heard);
            Assert.DoesNotContain("sound: TurretFire", heard);
            Assert.DoesNotContain("sound: LaserSound", heard);
            Assert.DoesNotContain("sound: FreezingSound", heard);
        }
    }

    [Fact]
    public void J21_LeaderboardSignsInReportsAndShowsTheBestRound()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press MenuButton", "press LeaderboardButton");
            // A successful sign-in changes the button text, stores GameCenter as 1 and logs that
            // no scores have been received yet.
            Assert.Equal("VIEW LEADERBOARDS", Game.TextOf("LeaderboardButtonText"));
            Assert.Equal(1, PlayerPrefs.GetInt("GameCenter"));
            Assert.Contains("log: Received 0 scores", game.Do("show"));

            // Ending the first round stores BestRound 1 and reports 1 to the stubbed Social
            // scores.
            game.Do("press RestartGameButton", "wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("BestRound"));
            Assert.Contains(1L, Social.Scores.Values);

            game.Do("press MenuButton", "press LeaderboardButton");
            Assert.Equal(1L, Social.Scores["grp.ptt.meadow"]);
            string log = game.Do("show");
            // Only the log from the first Leaderboard line onward is searched, so the best round
            // of 1 must appear in that listing.
            Assert.Contains(": 1\n", log.Substring(log.IndexOf("log: Leaderboard ")));
            Assert.Contains("log: Received ", log);
        }
    }

    [Fact]
    public void J21_FailedSignInAsksToTryAgain()
    {
        using (var game = new Game())
        {
            // This is set before any command so that the first sign-in attempt fails.
            Social.SignInSucceeds = false;
            game.Do("wait 6", "press MenuButton", "press LeaderboardButton");
            Assert.Equal("FAILED. TRY AGAIN.", Game.TextOf("LeaderboardButtonText"));
            // After a failed sign-in no score is reported and GameCenter stays 0.
            Assert.Empty(Social.Scores);
            Assert.Equal(0, PlayerPrefs.GetInt("GameCenter"));
        }
    }

    /// <summary>
    /// Active NotificationPanel clones, collected again on every access, so counts reflect rows
    /// added or removed since the last read.
    /// </summary>
    static GameObject[] Rows => Engine.Objects.Where(o => o.name == "NotificationPanel(Clone)" && o.activeInHierarchy).ToArray();

    [Fact]
    public void J22_NotificationRowsSlideOutAndCanBeSwipedAway()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "tap Tile2");
            GameObject row = Assert.Single(Rows);
            // Child 1 of a row holds its message text and child 0 its icon image.
            Assert.Equal("Tap the yellow build button in the corner!", row.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("InfoIcon", row.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);

            game.Do("press BuildTurretButton");
            Assert.Equal(2, Rows.Length);
            // A 40-unit drag keeps both rows, and the first row is still fully opaque at x 125.
            game.Do("drag NotificationPanel(Clone) -40");
            Assert.Equal(2, Rows.Length);
            Assert.Equal(1f, row.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(125f, row.GetComponent<RectTransform>().anchoredPosition.x);
            // Dragged past fully faded: removed
            game.Do("drag NotificationPanel(Clone) -150");
            Assert.Single(Rows);

            // The remaining row disappears by itself within five seconds.
            game.Do("wait 5");
            Assert.Empty(Rows);
        }
    }

    // Past NotificationLimit (4) the oldest row goes; the rows stay white and grey in turn.
    [Fact]
    public void J22_NotificationsKeepTheLimitAndAlternateColours()
    {
        using (var game = new Game())
        {
            game.Do("wait 6", "press AddCoinsButton", "press CoinPackage2Button", "press CloseGemConversionButton",
                "tap Tile2", "press BuildTurretButton", "tap Tile3", "press BuildTurretButton", "tap Tile5", "press BuildTurretButton",
                "press NextRound");
            // The rows are read once so that all checks below use the same snapshot.
            GameObject[] rows = Rows;
            Assert.Equal(4, rows.Length);
            Assert.Equal(new[] { "Start the round by tapping Begin Round", "Start the round by tapping Begin Round",
                "Start the round by tapping Begin Round", "Wait for your turret to kill the enemies" },
                rows.Select(r => r.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text).ToArray());
            Color grey = new Color(0.94f, 0.94f, 0.94f);
            // For each neighbouring pair, the earlier row is white exactly when the later one is
            // grey. White, grey, white, grey passes; white, white fails at that pair.
            for (int i = 1; i < rows.Length; i++)
                Assert.True((rows[i - 1].GetComponent<UnityEngine.UI.Image>().color == Color.white) == (rows[i].GetComponent<UnityEngine.UI.Image>().color == grey), "row " + i);
            // This check is needed as well, because two neighbours that are neither white nor grey
            // would pass the pairwise check.
            Assert.All(rows, r => Assert.True(r.GetComponent<UnityEngine.UI.Image>().color == Color.white || r.GetComponent<UnityEngine.UI.Image>().color == grey));
        }
    }
}
