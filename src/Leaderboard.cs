/*
 * Sends the player's best round on the current map to the Social API leaderboards and opens the
 * leaderboard view. The map named in PlayerPrefs "map" picks which best-round key is read. A score
 * is reported only when the local user is authenticated and the round is above 0. Start and the
 * later paths report to different leaderboard ids for the same map. StartLeaderboard either shows
 * the UI at once or starts authentication, and ProcessAuthentication then reports the score and
 * rewrites the button text. In both cases, scores are then loaded from leaderboardID2 into the
 * static m_Leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class Leaderboard : MonoBehaviour
{
    public Button LeaderboardButton;
    int BestRound;
    string leaderboardName = "Protect The Tree";
    string leaderboardID = "grp.ptt.meadow";
    string leaderboardID2 = "grp.protectthetree";
    /// <summary>
    /// Static, so the leaderboard created by the latest DoLeaderboard call is shared across every
    /// instance.
    /// </summary>
    static ILeaderboard m_Leaderboard;
    GameObject ViewLeaderboardButton;

    void Start()
    {
        // The map checks are separate ifs, but the stored value can match at most one of them; an
        // empty or unknown map reports nothing.
        if (PlayerPrefs.GetString("map") == "meadow_island")
        {
            BestRound = PlayerPrefs.GetInt("BestRound");
            if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "LEADERBOARD_ID_MEADOW");
        }
        if (PlayerPrefs.GetString("map") == "candy_island")
        {
            BestRound = PlayerPrefs.GetInt("CandyBestRound");
            if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "LEADERBOARD_ID_CANDY");
        }
        if (PlayerPrefs.GetString("map") == "mini_island")
        {
            BestRound = PlayerPrefs.GetInt("MiniBestRound");
            if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "LEADERBOARD_ID_MINI");
        }
    }

    public void StartLeaderboard(GameObject button)
    {
        // Stored before authentication starts, because ProcessAuthentication writes its status
        // text through this button.
        ViewLeaderboardButton = button;
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            if (PlayerPrefs.GetString("map") == "meadow_island")
            {
                BestRound = PlayerPrefs.GetInt("BestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.meadow");
            }
            if (PlayerPrefs.GetString("map") == "candy_island")
            {
                BestRound = PlayerPrefs.GetInt("CandyBestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.candy");
            }
            if (PlayerPrefs.GetString("map") == "mini_island")
            {
                BestRound = PlayerPrefs.GetInt("MiniBestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.mini");
            }
        }
        else
        {
            ViewLeaderboardButton.transform.GetChild(0).GetComponent<Text>().text = "AUTHENTICATING...";
            // Authentication is asynchronous. DoLeaderboard below runs before
            // ProcessAuthentication is called.
            Social.localUser.Authenticate(ProcessAuthentication);
        }

        DoLeaderboard();
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            if (PlayerPrefs.GetString("map") == "meadow_island")
            {
                BestRound = PlayerPrefs.GetInt("BestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.meadow");
            }
            if (PlayerPrefs.GetString("map") == "candy_island")
            {
                BestRound = PlayerPrefs.GetInt("CandyBestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.candy");
            }
            if (PlayerPrefs.GetString("map") == "mini_island")
            {
                BestRound = PlayerPrefs.GetInt("MiniBestRound");
                if (Social.localUser.authenticated && BestRound > 0) ReportScore(BestRound, "grp.ptt.mini");
            }
            // Records in PlayerPrefs that authentication has succeeded at least once.
            PlayerPrefs.SetInt("GameCenter", 1);
            ViewLeaderboardButton.transform.GetChild(0).GetComponent<Text>().text = "VIEW LEADERBOARDS";
        }
        else
        {
            ViewLeaderboardButton.transform.GetChild(0).GetComponent<Text>().text = "FAILED. TRY AGAIN.";
            Debug.Log("Failed to authenticate with Game Center.");
        }
    }

    /// <summary>
    /// Logs how many achievements were passed in, then reports "Achievement01" at 100 progress
    /// whatever that count is.
    /// </summary>
    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");

        Social.ReportProgress("Achievement01", 100.0f, result =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress");
            }
            else
            {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    void ReportAchievement(string achievementId, double progress)
    {
        Social.ReportProgress(achievementId, progress, result =>
        {
            if (result)
            {
                Debug.Log(string.Format("Successfully reported achievement {0}", achievementId));
            }
            else
            {
                Debug.Log(string.Format("Failed to report achievement {0}", achievementId));
            }
        });
    }

    /// <summary>
    /// The score is sent asynchronously; only success or failure is logged, and nothing is retried.
    /// </summary>
    void ReportScore(long score, string leaderboardID)
    {
        Social.ReportScore(score, leaderboardID, success =>
        {
            Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
        });
    }

    private void DoLeaderboard()
    {
        // Create a leaderboard and load its scores.
        m_Leaderboard = Social.CreateLeaderboard();
        m_Leaderboard.id = leaderboardID2;
        m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
    }

    /// <summary>
    /// The result flag is not checked; the count of scores held by m_Leaderboard is logged in every
    /// case.
    /// </summary>
    private void DidLoadLeaderboard(bool result)
    {
        Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");
    }
}
