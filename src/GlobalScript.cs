/*
 * Sets up and drives one play session: it makes sure the saved gem and coin files exist,
 * additively loads the UI scene and the map scene picked in PlayerPrefs "map", resets the
 * per-session PlayerPrefs counters and wires the menu buttons. Update watches the first round,
 * hiding the intro tutorial on the first tap on a buildable tile and showing the upgrade tutorial
 * once at the first end of round. RestartGame saves progress, records the best round for the
 * current map and reloads the "Main" scene after a two-second loader. ResetScene instead clears
 * towers, enemies, soldiers and tiles in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GlobalScript : MonoBehaviour
{
    public GameObject Sounds;
    public GameObject Notifications;

    public GameObject TotalMoneyUI;
    public Text TotalMoney;

    public Text TotalGems;

    public GameObject EnemyWaves;
    public GameObject Tree;
    public GameObject IntroTutorial;
    public GameObject UpgradeTutorial;
    public GameObject UpgradeUI;
    public GameObject BuildUI;
    public GameObject EndOfRoundUI;

    public GameObject BuildRange;
    public GameObject UpgradeBubble;
    public GameObject InfoBubble;

    public Button IntroTutorialCloseButton;
    public Button UpgradeTutorialCloseButton;

    public Text GameOverAdviceText;
    /// <summary>
    /// Filled in Start, which appends two tips to any entries already set in the Inspector, then
    /// picks one at random for the game over screen.
    /// </summary>
    public List<string> GameOverAdvice = new List<string>();
    /// <summary>
    /// Not serialized, so it starts false on each scene load and makes the upgrade tutorial appear
    /// at most once per session.
    /// </summary>
    bool UpgradeTutorialDisplayed;

    public Button PlayAgainButton;

    /// <summary>
    /// Becomes true on the first tap on a buildable tile, which stops Update from checking for that
    /// tap again.
    /// </summary>
    public bool GameStart;
    public bool GameOver;
    bool AdjustCameraScale;

    public GameObject ConfirmRestartUI;
    public Button ShowRestartConfirmButton;
    public Button ConfirmRestartButton;
    public Button CancelRestartButton;

    public Text SoldierCountText;

    //Army Info Button
    public Text ArmyLevelText;
    public Button ArmyInfoButton;
    public Button ArmyInfoCloseButton;
    public GameObject ArmyInfoUI;

    //Notifications
    public GameObject[] NotificationPanels;

    //Sounds
    public Sounds SoundsComponent;
    AudioSource AudioComponent;

    //Notification
    public Notifications NotificationsComponent;

    //Debug
    public bool WeaponBubble;
    public bool InGameNotifications;

    //Intro Tutorial
    public Vector3 IntroTutorialTilePosition;

    //Skybox
    public Material[] Skybox;

    //Game over ui
    public GameObject GameOverUI;
    public Text EnemiesKilledText;
    public Text CurrentRoundText;
    public Text BestRoundText;

    //Gems
    public GameObject Gem;

    //Wave Pausing
    public bool WavePaused;

    /// <summary>
    /// Awake runs before any Start, so the encrypted gem and coin files exist before Start reads
    /// them. Defaults are 100 gems and 250 coins.
    /// </summary>
    void Awake()
    {
        if (ES2.Exists("gemsdata.es") == false)
            ES2.Save(100, "gemsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");

        if (ES2.Exists("coinsdata.es") == false)
            ES2.Save(250, "coinsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");


        // A negative stored coin balance is replaced with the default 250.
        if (ES2.Load<int>("coinsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER") < 0)
            ES2.Save(250, "coinsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");

    }

    // Use this for initialization
    void Start()
    {
        // The UI and map scenes are loaded additively so this scene's objects stay alive beside
        // them.
        SceneManager.LoadScene("UI", LoadSceneMode.Additive);

        // PlayerPrefs.GetString returns an empty string when no map has been stored, so a first
        // run gets the Meadow map. A value other than the three known names loads no map scene and
        // leaves the skybox and tutorial tile position unchanged.
        if (PlayerPrefs.GetString("map") == string.Empty)
        {
            SceneManager.LoadScene("Meadow", LoadSceneMode.Additive);
            GetComponent<GlobalScript>().IntroTutorialTilePosition = new Vector3(-1f, -0.25f, -3f);
            RenderSettings.skybox = Skybox[0];
        }

        if (PlayerPrefs.GetString("map") == "meadow_island")
        {
            SceneManager.LoadScene("Meadow", LoadSceneMode.Additive);
            RenderSettings.skybox = Skybox[0];
            GetComponent<GlobalScript>().IntroTutorialTilePosition = new Vector3(-1f, -0.25f, -3f);
        }

        if (PlayerPrefs.GetString("map") == "candy_island")
        {
            RenderSettings.skybox = Skybox[1];
            GetComponent<GlobalScript>().IntroTutorialTilePosition = new Vector3(0f, -0.25f, -2f);
            SceneManager.LoadScene("Candy Island", LoadSceneMode.Additive);
        }

        if (PlayerPrefs.GetString("map") == "mini_island")
        {
            RenderSettings.skybox = Skybox[2];
            GetComponent<GlobalScript>().IntroTutorialTilePosition = new Vector3(0f, -0.25f, -5f);
            SceneManager.LoadScene("Mini Island", LoadSceneMode.Additive);
        }



        // Sounds and Notifications must be assigned in the Inspector, or these lookups throw and
        // the rest of Start does not run.
        SoundsComponent = Sounds.GetComponent<Sounds>();
        AudioComponent = Sounds.GetComponent<Sounds>().GetComponent<AudioSource>();

        NotificationsComponent = Notifications.GetComponent<Notifications>();

        //Set the Player Money to 250
        PlayerPrefs.SetInt("money", 250);
        //Set the Money Earned This Round to 0
        PlayerPrefs.SetInt("RoundMoneyEarned", 0);
        //Set the Current Round to 1
        PlayerPrefs.SetInt("CurrentRound", 1);
        //Set the Enemies Killed to 0
        PlayerPrefs.SetInt("EnemiesKilled", 0);
        //Set the Gem Conversion Rate to 3
        PlayerPrefs.SetInt("GemConversion", 3);

        // The session counters are reset on every scene load, so a restart through the "Main"
        // scene starts again at round 1 with 250 money.
        PlayerPrefs.SetInt("PauseWave", 0);

        //Set the Total Gems
        TotalGems.text = ES2.Load<int>("gemsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER").ToString();

        //Set the Total Money
        TotalMoney.text = ES2.Load<int>("coinsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER").ToString();

        //Army Info UI
        ArmyInfoButton.onClick.AddListener(ShowArmyInfoUI);
        ArmyInfoCloseButton.onClick.AddListener(HideArmyInfoUI);

        //Restart UI
        ShowRestartConfirmButton.onClick.AddListener(ShowRestartUI);
        CancelRestartButton.onClick.AddListener(HideRestartUI);
        ConfirmRestartButton.onClick.AddListener(RestartGame);
        PlayAgainButton.onClick.AddListener(RestartGame);

        // The list is picked from with Random.Range(0, Count), whose upper bound is exclusive, so
        // any entry can be chosen.
        GameOverAdvice.Add("Enemies get stronger & faster each round so be sure to\nupgrade or build new weapons\n");
        GameOverAdvice.Add("The freezer deals no damage but it slows the enemy down.\n Don't underestimate the power of these things!");
        GameOverAdviceText.text = GameOverAdvice[Random.Range(0, GameOverAdvice.Count)];
        // Sets the half-height so the visible width is always 18 world units. On a 1080x1920
        // portrait screen the size is 18 * 1920 / 1080 * 0.5 = 16.
        Camera.main.orthographicSize = 18f * Screen.height / Screen.width * 0.5f;
        // Raises the camera by the same half-height minus 5. In the 1080x1920 example it moves up
        // 16 - 5 = 11 units, which keeps the view's lower edge 5 units below the original camera
        // height on any screen.
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + (18f * Screen.height / Screen.width * 0.5f) - 5, Camera.main.transform.position.z);

        SoldierCountText.text = "x 5";
        ArmyLevelText.text = "1";

        // Disabling multi-touch lets Update treat touch 0 and the mouse position as the single
        // pointer.
        Input.multiTouchEnabled = false;
             //Reset the speed of the game if the running speed was changed by fast forward button
        Time.timeScale = 1f;
    }


    /// <summary>
    /// Fades the main camera's AudioSource from 0 to 0.3 over three seconds, one step per frame.
    /// After 1.5 seconds the volume is 0.15.
    /// </summary>
    IEnumerator SetupBackgroundMusic()
    {
        float speed = 3f;
        float t = 0.0f;
        while (3f > t)
        {
            Camera.main.GetComponent<AudioSource>().volume = Mathf.Lerp(0f, 0.3f, t / speed);
            t += Time.deltaTime;
            yield return null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Tutorial checks only run during wave level 1 and while the game is not over.
        if (GameOver == false && EnemyWaves.GetComponent<EnemyWaves>().WaveLevel == 1)
        {
            // IsPointerOverGameObject gets the first touch's fingerId on touch devices and -1 for
            // the mouse, so taps on UI elements do not count as tile taps.
            if (GameStart == false && Input.GetMouseButton(0) && (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1) == false))
            {
                //Check if we hit a tile - if so set IntroTutorial to false
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Only a Tile whose buildable flag is true ends the intro tutorial. Taps on
                    // other colliders are ignored.
                    if (hit.transform.GetComponent<Tile>() && hit.transform.GetComponent<Tile>().buildable == true)
                    {
                        if (GameObject.FindWithTag("IntroTutorial"))
                            GameObject.FindWithTag("IntroTutorial").SetActive(false);

                        NotificationsComponent.AddNotification("Tap the yellow build button in the corner!", "info");


                        UpgradeTutorial.SetActive(false);
                        GameStart = true;
                    }
                }
            }


            // The upgrade tutorial waits for the end of round and is skipped while a
            // BuildInfoBubble is on screen, so the two never overlap.
            if (EnemyWaves.GetComponent<EnemyWaves>().EndOfRound == true && UpgradeTutorialDisplayed == false)
            {
                var Tower = GameObject.FindWithTag("Tower");
                var BuildInfoBubble = GameObject.FindWithTag("BuildInfoBubble");
                 // If no tagged Tower exists, the flag stays false and the check repeats on later
                 // frames.
                 if (!BuildInfoBubble)
                 {

                if (Tower)
                {
                    Vector3 screenPos = Camera.main.WorldToScreenPoint(Tower.transform.position);

                    UpgradeTutorial.transform.position = screenPos;
                    UpgradeTutorial.SetActive(true);
                    UpgradeTutorialDisplayed = true;
                }
                    }
            }
        }
    }

    /// <summary>
    /// Shows the first child of the "Loading" object with a zoom animation and starts its loading
    /// bar. This throws if no object is tagged "Loading".
    /// </summary>
    void ShowLoader()
    {
        GameObject.FindGameObjectWithTag("Loading").transform.GetChild(0).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("Loading").transform.GetChild(0).GetComponent<UIAnimations>().ZoomIn();
        GameObject.FindGameObjectWithTag("Loading").GetComponent<preloader>().LoadingBar();
    }

    /// <summary>
    /// Used both by the confirm-restart button and by the game over play-again button.
    /// </summary>
    void RestartGame()
    {
        //Reset the saved tree health and coins
        ES2.Save(1000, "gamedata.es?tag=treehealth&encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");
        ES2.Save(250, "coinsdata.es?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");


        // The save files are deleted after the writes above, and the coins file is kept.
        ES2.Delete("gamedata.es");
        ES2.Delete("enemy.es");
        // Towers are removed from UniqueObjectManager.CreatedObjects before UniqueSaveManager.Save
        // runs.
        GameObject[] Towers = GameObject.FindGameObjectsWithTag("Tower");

        foreach (GameObject tower in Towers)
        {
            UniqueObjectManager.CreatedObjects.Remove(tower);
        }

        var SaveManager = GameObject.FindGameObjectWithTag("SaveManager");
        SaveManager.GetComponent<UniqueSaveManager>().Save();

        // Counts each restart in PlayerPrefs "PremiumDeathCount".
        int playerPrefsPremiumDeathCount = PlayerPrefs.GetInt("PremiumDeathCount");
        PlayerPrefs.SetInt("PremiumDeathCount", playerPrefsPremiumDeathCount + 1);

        ShowLoader();
 
        // Only the three named maps record a best round, and each keeps the higher of its stored
        // best and the current round. For example, ending on round 7 with a best of 5 stores 7.
        int PlayerPrefsRoundCount = PlayerPrefs.GetInt("CurrentRound");

        if (PlayerPrefs.GetString("map") == "meadow_island")
        {
            int PlayerPrefsBestRound = PlayerPrefs.GetInt("BestRound");
            if (PlayerPrefsRoundCount > PlayerPrefsBestRound)
                PlayerPrefs.SetInt("BestRound", PlayerPrefsRoundCount);

        }

        if (PlayerPrefs.GetString("map") == "candy_island")
        {
            int PlayerPrefsCandyBestRound = PlayerPrefs.GetInt("CandyBestRound");
            if (PlayerPrefsRoundCount > PlayerPrefsCandyBestRound)
                PlayerPrefs.SetInt("CandyBestRound", PlayerPrefsRoundCount);

        }

        if (PlayerPrefs.GetString("map") == "mini_island")
        {
            int PlayerPrefsMiniBestRound = PlayerPrefs.GetInt("MiniBestRound");
            if (PlayerPrefsRoundCount > PlayerPrefsMiniBestRound)
                PlayerPrefs.SetInt("MiniBestRound", PlayerPrefsRoundCount);

        }
        // The coroutine gives the loader two seconds to show before the scene change.
        StartCoroutine(RestartMap());
    }

    /// <summary>
    /// A non-additive load of "Main" unloads every open scene, including the additive UI and map
    /// scenes.
    /// </summary>
    IEnumerator RestartMap()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Main");
    }
    /// <summary>
    /// Resets the session in place without reloading scenes. It destroys towers, enemies and
    /// soldiers, hides build models and UI panels, and restores the tree, the wave state and the
    /// PlayerPrefs counters.
    /// </summary>
    void ResetScene()
    {
        //Destroy all game objects that were created in the play
        GameObject[] Towers = GameObject.FindGameObjectsWithTag("Tower");
        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("enemy");
        GameObject[] DeadEnemies = GameObject.FindGameObjectsWithTag("enemyDead");
        GameObject[] BuiltTiles = GameObject.FindGameObjectsWithTag("BuiltTile");
        GameObject[] BuildModels = GameObject.FindGameObjectsWithTag("BuildModel");

        foreach (GameObject tower in Towers)
        {
            Destroy(tower);
        }

        foreach (GameObject Enemy in Enemies)
        {
            Destroy(Enemy);
        }

        foreach (GameObject DeadEnemy in DeadEnemies)
        {
            Destroy(DeadEnemy);
        }

        // Built tiles become buildable again: the build reference is cleared, the level is set to
        // 0 and the tag goes back to "BuildTile".
        foreach (GameObject builtTile in BuiltTiles)
        {
            builtTile.GetComponent<Tile>().build = null;
            builtTile.GetComponent<Tile>().level = 0;
            builtTile.tag = "BuildTile";
        }

        foreach (GameObject buildModel in BuildModels)
        {
            buildModel.SetActive(false);
        }
        GameStart = false;
        GameOver = false;
        UpgradeUI.SetActive(false);
        BuildUI.SetActive(false);

        // The build range marker is moved far out of view rather than disabled.
        BuildRange.transform.position = new Vector3(0, 999, 0);

        UpgradeBubble.SetActive(false);
        InfoBubble.SetActive(false);
        EndOfRoundUI.SetActive(false);

        IntroTutorial.SetActive(true);
        Tree.GetComponent<tower>().health = 1000;
        Tree.GetComponent<tower>().HealthBar.value = Tree.GetComponent<tower>().health;
        UpgradeTutorial.SetActive(false);

        // Unlike Start, this leaves "GemConversion" and "PauseWave" as they are. It also shows the
        // PlayerPrefs money of 250 rather than the saved coin total.
        PlayerPrefs.SetInt("money", 250);
        PlayerPrefs.SetInt("RoundMoneyEarned", 0);
        PlayerPrefs.SetInt("CurrentRound", 1);
        PlayerPrefs.SetInt("EnemiesKilled", 0);
        TotalMoney.text = PlayerPrefs.GetInt("money").ToString();
        // Setting WaveLevel back to 1 lets Update run the tutorial checks again.
        EnemyWaves.GetComponent<EnemyWaves>().WaveLevel = 1;
        EnemyWaves.GetComponent<EnemyWaves>().WaveStart = true;
        EnemyWaves.GetComponent<EnemyWaves>().EndOfRound = false;
        EnemyWaves.GetComponent<EnemyWaves>().WaveText.text = "1";

        GameOverUI.SetActive(false);
        ConfirmRestartUI.SetActive(false);
        AudioComponent.PlayOneShot(SoundsComponent.BubbleAudio, 1);

        GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldier");

        foreach (GameObject soldier in Soldiers)
        {
            Destroy(soldier);
        }

        GameObject[] DeadSoldiers = GameObject.FindGameObjectsWithTag("soldierDead");

        foreach (GameObject SoldierDead in DeadSoldiers)
        {
            Destroy(SoldierDead);
        }
    }

    void ShowRestartUI()
    {
        ConfirmRestartUI.SetActive(true);
    }

    void HideRestartUI()
    {
        ConfirmRestartUI.SetActive(false);
    }
    void ShowArmyInfoUI()
    {
        ArmyInfoUI.SetActive(true);
    }

    void HideArmyInfoUI()
    {
        ArmyInfoUI.SetActive(false);
    }
}
