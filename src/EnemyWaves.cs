/*
 * Runs the round cycle for waves of enemies. Awake seeds missing save values for the round number,
 * the enemies per wave, and enemy health and speed, and Start loads them onto a fixed pool of
 * enemy objects. The next-round button calls BeginNextWave, which raises the pool's stats through
 * ResetEnemy and starts the EnemyPool coroutine that activates pooled enemies one by one; every
 * third round started, air enemies are also cloned. Once EnemyPool has finished and no active
 * object tagged enemy remains, Update pays a bonus, saves the next round, a larger enemy count and
 * the new stats, and shows the panel whose button starts the cycle again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyWaves : MonoBehaviour
{
    public int WaveLevel = 1;
    public bool WaveStart = true;
    public GameObject GlobalScript;
    public Money MoneyScript;
    public GameObject Sounds;
    public GameObject[] Enemies;
    public GameObject[] SpecialEnemies;
    public GameObject WaveUI;
    public Text WaveText;
    public Text WaveTextButton;
    public Text RoundMoneyEarnedText;
    public Text RoundEnemyKilledText;
    public Text Advice;
    /// <summary>
    /// True from BeginNextWave until Update handles the cleared wave; SpawnSpecial reads it once,
    /// so air enemies start only while a wave runs.
    /// </summary>
    public bool WaveRunning;
    public List<GameObject> EnemyWave = new List<GameObject>();
    public List<string> RandomAdvice = new List<string>();
    public GameObject EndOfRoundUI;
    public Button NextRound;
    /// <summary>
    /// Spawn coordinate along the map's lane: x on the empty, meadow and candy maps, z on
    /// mini_island. StartWave moves it 1 to 2 units per enemy, forward or back as EnemyPositionPlus
    /// says.
    /// </summary>
    private float EnemyPosition;
    private float SpecialEnemyPosition = 7;
    private bool EnemyPositionPlus;
    /// <summary>
    /// Enemies placed so far in the current wave; reset to 0 when spawning ends.
    /// </summary>
    private int EnemyCount;
    private int EnemyPlace;
    /// <summary>
    /// Number of enemies a wave must spawn. It is seeded at 5, raised by one per cleared round and
    /// compared with EnemyCount to end spawning.
    /// </summary>
    private int EnemiesSpawned;
    private int SpecialEnemiesSpawned;
    private int SpecialEnemyCount;
    /// <summary>
    /// Set once a cleared wave is handled so Update does not pay out again on later frames;
    /// BeginNextWave clears it.
    /// </summary>
    public bool EndOfRound;
    /// <summary>
    /// Last health and speed that EnemyHealthMultiplier1 wrote to the first Enemies entry, used as
    /// the base for its next step.
    /// </summary>
    private float EnemyHealth;
    private float SpecialEnemyHealth;
    private float EnemySpeed;
    private bool GameStart;
    private bool AddEnemy;
    /// <summary>
    /// Air enemies per special round, one more each time: 1 on the third round started, 2 on the
    /// sixth, and so on.
    /// </summary>
    private int AirSpawnCount;
    private Sounds SoundsComponent;
    private AudioSource AudioComponent;
    public GameObject NextRoundOverlay;
    public Text testing;
    private GlobalScript GlobalScriptComponent;
    private Vector3 SpawnPoint;
    private int BestRound;
    /// <summary>
    /// Counts BeginNextWave calls from 0 to 3. It is not saved, so the air-enemy cadence restarts
    /// with each scene load.
    /// </summary>
    private int SpawnSpecialRound;
    public MB3_MeshBaker SkinBaker;
    public MB3_MeshBaker RedBaker;
    public MB3_MeshBaker ShadowBaker;
    public GameObject[] EnemyPoolObjects;
    public List<GameObject> ShadowsList = new List<GameObject>();
    /// <summary>
    /// Idle pool enemies; EnemyPool takes a random entry and removes it from this list when it
    /// activates it.
    /// </summary>
    public List<GameObject> DeadEnemyObjects = new List<GameObject>();
    /// <summary>
    /// Stats of the first pool enemy after ResetEnemy. Update saves them when the wave is cleared,
    /// and SetEnemy loads them on the next start.
    /// </summary>
    private float enemyhealth;
    private float enemyspeed;
    private Quaternion OriginalEnemyRotation;

    public GoogleAnalyticsV4 googleAnalytics;


    /// <summary>
    /// Seeds missing keys before Start reads them: round 1, health 100, speed 1 and 5 enemies per
    /// wave. Speed is written only when the health key is missing.
    /// </summary>
    void Awake()
    {
        if (!ES2.Exists("gamedata.es?tag=round"))
        {
            ES2.Save(1, "gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
        }
        if (!ES2.Exists("enemy.es?tag=health"))
        {
            ES2.Save(100f, "enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            ES2.Save(1f, "enemy.es?tag=speed&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
        }
        if (!ES2.Exists("enemy.es?tag=spawn"))
        {
            ES2.Save(5, "enemy.es?tag=spawn&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
        }
    }
    void Start()
    {   // Load Data from Saves
        WaveLevel = ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
        WaveText.text = ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD").ToString();
        WaveTextButton.text = "BEGIN ROUND " + WaveLevel.ToString();

        // BeginNextWave is wired only here, so each wave begins from this button.
        NextRound.onClick.AddListener(BeginNextWave);

        RandomAdvice.Add("Turrets deal low damage but have the fastest firerate!\n Cheap yet effective.");
        RandomAdvice.Add("Lasers deal high damage but have a slow firerate!\n Don't underestimate their large range!");
        RandomAdvice.Add("Missiles deal very high damage but have a very slow firerate!\n A single blast can hit multiple enemies!");
        RandomAdvice.Add("Freezers slow the enemy down but deal no damage.\nDon't underestimate the power of these little things.");
        RandomAdvice.Add("The Super Turret is simply a beast. Enough said.\nStart saving your money for this baby!");

        SoundsComponent = Sounds.GetComponent<Sounds>();
        AudioComponent = Sounds.GetComponent<Sounds>().GetComponent<AudioSource>();

        GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();

        // Each map keeps its best round under its own key; an empty or unknown map leaves
        // BestRound at 0.
        if (PlayerPrefs.GetString("map") == "meadow_island")
        {
            BestRound = PlayerPrefs.GetInt("BestRound");
        }
        if (PlayerPrefs.GetString("map") == "candy_island")
        {
            BestRound = PlayerPrefs.GetInt("CandyBestRound");
        }
        if (PlayerPrefs.GetString("map") == "mini_island")
        {
            BestRound = PlayerPrefs.GetInt("MiniBestRound");
        }

        // Google Analytics

        googleAnalytics.StartSession();
        // Reports round, coins, best round, map and gems as one screen name.
        googleAnalytics.LogScreen("Wave: " + WaveLevel + " | Coins: " + PlayerPrefs.GetInt("money") + " | Best: " + BestRound + " | Map: " + PlayerPrefs.GetString("map") + " | Gems: " + ES2.Load<int>("gemsdata.es?encrypt=true&password=CHANGE_ME_SAVE_PASSWORD"));
        googleAnalytics.LogEvent("Best", "Wave", PlayerPrefs.GetInt("BestRound").ToString(), 5);
        googleAnalytics.LogEvent("Current", "Wave", WaveLevel.ToString(), 5);

        SpecialEnemiesSpawned = 0;

        // The empty, meadow and candy maps spawn at x = 9, z = -4 and step toward +x. mini_island
        // spawns at x = -2, z = -15 and steps toward -z.
        if (PlayerPrefs.GetString("map") == "")
        { // SpawnPoint for Meadow and Candy Island
            EnemyPosition = 9;
            EnemyPositionPlus = true;
            SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
        }
        if (PlayerPrefs.GetString("map") == "meadow_island")
        { // SpawnPoint for Meadow and Candy Island
            EnemyPosition = 9;
            EnemyPositionPlus = true;
            SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
        }
        if (PlayerPrefs.GetString("map") == "candy_island")
        { // SpawnPoint for Meadow and Candy Island
            EnemyPosition = 9;
            EnemyPositionPlus = true;
            SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
        }
        if (PlayerPrefs.GetString("map") == "mini_island")
        { // Spawn point for Mini Island
            EnemyPosition = -15;
            EnemyPositionPlus = false;
            SpawnPoint = new Vector3(-2f, 0.22f, EnemyPosition);
        }

        // Load EnemiesSpawned from ES2

        EnemiesSpawned = ES2.Load<int>("enemy.es?tag=spawn&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");

        // Add current enemies to list 

        DeadEnemyObjects.AddRange(EnemyPoolObjects);

        // Gives every pool object the saved health and speed; ResetEnemy then raises these at each
        // wave start.
        SetEnemy();

    }

    // Update is called once per frame
    void Update()
    {
        // A wave counts as cleared only when EnemyPool has finished (WaveStart false), no active
        // object tagged enemy is found, and the round has not yet been handled. FindWithTag skips
        // deactivated pool enemies.
        if (!WaveStart && GameObject.FindWithTag("enemy") == null && !EndOfRound)
        {
            ShadowsList.Clear();

            AudioComponent.PlayOneShot(SoundsComponent.EnemiesCleared, 1f);

            // Round bonus of 200 coins, saved at once.
            MoneyScript.AddMoney(200);
            MoneyScript.SaveMoney();

            // The round is incremented in the save and read back, so WaveLevel and the text now
            // show the next round. For example, clearing round 3 saves 4, and the checks below see
            // 4.
            WaveLevel = ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            ES2.Save(WaveLevel + 1, "gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");

            WaveText.text = ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD").ToString();
            WaveLevel = ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");

            // One more enemy per wave from now on; with the seeded value, 5 in round 1 becomes 6
            // in round 2.
            EnemiesSpawned = ES2.Load<int>("enemy.es?tag=spawn&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            ES2.Save(EnemiesSpawned + 1, "enemy.es?tag=spawn&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");

            // Persists the stats ResetEnemy computed at this wave's start, which SetEnemy reloads
            // on the next scene start.
            ES2.Save(enemyhealth, "enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            ES2.Save(enemyspeed, "enemy.es?tag=speed&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");


            // The panel shows only while the game is not over; the flags below are set either way.
            if (!GlobalScript.GetComponent<GlobalScript>().GameOver)
            {
                StartCoroutine(ShowEndOfRoundUI(0));
            }
            WaveRunning = false;
            EndOfRound = true;


            // WaveLevel already holds the next round here, so these messages follow the clearing
            // of rounds 1, 2, 3 and 7. The round-2 pair also needs TutorialNotification1 to be 1,
            // which the round-8 branch below sets.
            if (PlayerPrefs.GetInt("TutorialNotification1") == 1)
            {
                if (WaveLevel == 2)
                {
                    StartCoroutine(TutorialNotification1());
                }
            }
            if (WaveLevel == 3)
            {
                GlobalScriptComponent.NotificationsComponent.AddNotification("Use lasers to destroy air enemies", "laser");
            }
            if (WaveLevel == 4)
            {
                GlobalScriptComponent.NotificationsComponent.AddNotification("Add perks to your weapons to make them stronger!", "info");
            }
            if (WaveLevel == 8)
            {
                GlobalScriptComponent.NotificationsComponent.AddNotification("Build Freezers to slow the enemy!", "freezer");
                PlayerPrefs.SetInt("TutorialNotification1", 1);
            }
        }
    }


    /// <summary>
    /// Shows two tips one second apart.
    /// </summary>
    IEnumerator TutorialNotification1()
    {
        GlobalScriptComponent.NotificationsComponent.AddNotification("Well done! Keep building and upgrading!", "info");
        yield return new WaitForSeconds(1f);
        GlobalScriptComponent.NotificationsComponent.AddNotification("Enemies get stronger and faster every round!", "info");
        yield return null;
    }

    /// <summary>
    /// Resets the flags and per-round stats before StartWave2, so Update sees neither the previous
    /// EndOfRound nor a stale WaveStart while the new wave begins.
    /// </summary>
    void BeginNextWave()
    {
        StartCoroutine(AnimateRoundUI());

        AudioComponent.PlayOneShot(SoundsComponent.StartNextWaveUISound, 1f);

        PlayerPrefs.SetInt("CurrentRound", WaveLevel);

        WaveText.text = WaveLevel.ToString();
        WaveStart = true;
        WaveRunning = true;
        EndOfRoundUI.SetActive(false);
        EndOfRound = false;
        PlayerPrefs.SetInt("RoundMoneyEarned", 0);
        PlayerPrefs.SetInt("RoundEnemyKilled", 0);

        ShadowsList.Clear();

        NextRoundOverlay.transform.GetChild(0).gameObject.GetComponent<Text>().text = "ROUND " + WaveLevel;
        // Turning the overlay off and on makes it activate anew each round, even if it was left
        // active.
        NextRoundOverlay.SetActive(false);
        NextRoundOverlay.SetActive(true);

        googleAnalytics.LogScreen("Wave: " + WaveLevel + " | Coins: " + PlayerPrefs.GetInt("money") + " | Best: " + BestRound + " | Map: " + PlayerPrefs.GetString("map") + " | Gems: " + ES2.Load<int>("gemsdata.es?encrypt=true&password=CHANGE_ME_SAVE_PASSWORD"));
        googleAnalytics.LogEvent("Current", "Wave", WaveLevel.ToString(), 5);

        // Every third call spawns air enemies, one more each time: the 3rd, 6th and 9th rounds
        // started since load bring 1, 2 and 3.
        SpawnSpecialRound++;

        if (SpawnSpecialRound == 3)
        {
            AirSpawnCount++;
            SpawnSpecialRound = 0;
            StartCoroutine(SpawnSpecial());
        }

        if (WaveLevel == 1)
        {
            GlobalScriptComponent.NotificationsComponent.AddNotification("Wait for your turret to kill the enemies", "info");
        }
        // Begin Wave start phase.

        StartWave2();
    }




    /// <summary>
    /// After waitTime seconds, shows the panel with the already incremented round on its button. It
    /// hides the pause button's first child until StartWave2 shows it again.
    /// </summary>
    IEnumerator ShowEndOfRoundUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AudioComponent.PlayOneShot(SoundsComponent.BeginNextWaveUISound, 1f);

        WaveTextButton.text = "BEGIN ROUND " + WaveLevel.ToString();
        EndOfRoundUI.SetActive(true);

        GameObject PauseButton = GameObject.FindGameObjectWithTag("PauseButton");
        PauseButton.transform.GetChild(0).gameObject.SetActive(false);
    }


    /// <summary>
    /// Clones the first special enemy AirSpawnCount times, 2 seconds apart. WaveRunning is checked
    /// only on entry, so clones already scheduled still come if the wave ends first.
    /// </summary>
    IEnumerator SpawnSpecial()
    {
        int InstantiateCount = 0;
        GameObject SpawnedAirEnemy = null;

        if (WaveRunning)
        {
            while (InstantiateCount < AirSpawnCount)
            {
                // While the wave is paused, the coroutine waits frame by frame. If a pause begins
                // during the 2-second wait, that pass spawns nothing and is not counted.
                while (GlobalScriptComponent.WavePaused)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(2f);
                if (!GlobalScriptComponent.WavePaused)
                {
                    InstantiateCount++;
                    // Placed just behind the regular spawn point on z; these clones are not taken
                    // from the pool.
                    SpawnedAirEnemy = Instantiate(SpecialEnemies[0], new Vector3(SpawnPoint.x, .22f, SpawnPoint.z - .02f), Quaternion.identity);
                    SpawnedAirEnemy.SetActive(true);
                }

                yield return null;
            }
            yield return null;
        }

    }


    /// <summary>
    /// Writes health and speed to every Enemies entry by WaveLevel. The ifs are not exclusive, so
    /// the last match wins: at level 13 the &gt; 12 branch overwrites the &gt; 3 result. The first
    /// entry's values are then stored, so each call builds on the last; called at levels 1 to 4,
    /// health goes 100, 100, 200, 240 and speed 1, 1.1, 1.2, 1.3.
    /// </summary>
    void EnemyHealthMultiplier1()
    {
        foreach (GameObject Enemy in Enemies)
        {
            if (WaveLevel == 1)
            {
                Enemy.GetComponent<Enemy>().health = 100;
                Enemy.GetComponent<Enemy>().speed = 1;
                Enemy.GetComponent<Enemy>().OriginalSpeed = 1;
            }
            if (WaveLevel == 2)
            {
                Enemy.GetComponent<Enemy>().health = 100f;
                Enemy.GetComponent<Enemy>().speed = EnemySpeed + 0.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed = EnemySpeed + 0.1f;

            }
            if (WaveLevel == 3)
            {
                Enemy.GetComponent<Enemy>().health = EnemyHealth + 100f;
                Enemy.GetComponent<Enemy>().speed = EnemySpeed + 0.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed = EnemySpeed + 0.1f;
            }
            if (WaveLevel > 3)
            {
                Enemy.GetComponent<Enemy>().health = EnemyHealth * 1.2f;
                Enemy.GetComponent<Enemy>().speed = EnemySpeed + 0.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed = EnemySpeed + 0.1f;
            }
            if (WaveLevel > 12)
            {
                Enemy.GetComponent<Enemy>().health = EnemyHealth * 1.15f;
                Enemy.GetComponent<Enemy>().speed = EnemySpeed + 0.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed = EnemySpeed + 0.1f;
            }
            if (WaveLevel > 17)
            {
                Enemy.GetComponent<Enemy>().health = EnemyHealth * 1.1f;
                Enemy.GetComponent<Enemy>().speed = EnemySpeed + 0.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed = EnemySpeed + 0.1f;
            }
        }
        EnemyHealth = Enemies[0].GetComponent<Enemy>().health;
        EnemySpeed = Enemies[0].GetComponent<Enemy>().speed;
    }
    /// <summary>
    /// Same pattern for air enemies: 50 at level 3, then 1.1 times the stored value per call,
    /// giving 50, 55, 60.5 at levels 3 to 5.
    /// </summary>
    void SpecialEnemyHealthMultiplier()
    {
        foreach (GameObject SpecialEnemy in SpecialEnemies)
        {
            if (WaveLevel == 3)
            {
                SpecialEnemy.GetComponent<Enemy>().health = 50;
            }
            if (WaveLevel > 3)
            {
                SpecialEnemy.GetComponent<Enemy>().health = SpecialEnemyHealth * 1.1f;
            }
        }
        SpecialEnemyHealth = SpecialEnemies[0].GetComponent<Enemy>().health;
    }

    /// <summary>
    /// Loads the saved health and speed into every pool enemy's current value, health bar and
    /// Original fields; EnemyPool later restores a spawned enemy from the Original fields.
    /// </summary>
    public void SetEnemy()
    {
        foreach (GameObject Enemy in EnemyPoolObjects)
        {
            Enemy.GetComponent<Enemy>().health = ES2.Load<float>("enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            Enemy.GetComponent<Enemy>().HealthBar.value = ES2.Load<float>("enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            Enemy.GetComponent<Enemy>().HealthBar.maxValue = ES2.Load<float>("enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            Enemy.GetComponent<Enemy>().OriginalHealth = ES2.Load<float>("enemy.es?tag=health&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            Enemy.GetComponent<Enemy>().speed = ES2.Load<float>("enemy.es?tag=speed&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
            Enemy.GetComponent<Enemy>().OriginalSpeed = ES2.Load<float>("enemy.es?tag=speed&encrypt=true&password=CHANGE_ME_SAVE_PASSWORD");
        }
    }

    /// <summary>
    /// Raises each pool enemy's OriginalHealth and OriginalSpeed in place for the round in
    /// WaveLevel, starting from what SetEnemy loaded or the last wave left. Every pool object gets
    /// the same change, so they stay equal and the first one stands for all.
    /// </summary>
    public void ResetEnemy()
    {
        foreach (GameObject Enemy in EnemyPoolObjects)
        {
            // Retagging lets Update's enemy search find any of them once active.
            Enemy.tag = "enemy";

            if (WaveLevel == 1)
            {
                Enemy.GetComponent<Enemy>().OriginalHealth = 100;
                Enemy.GetComponent<Enemy>().OriginalSpeed = 1;
            }
            else if (WaveLevel == 2)
            {
                Enemy.GetComponent<Enemy>().OriginalHealth = 100;
                Enemy.GetComponent<Enemy>().OriginalSpeed += 0.1f;
            }
            else if (WaveLevel == 3)
            {
                Enemy.GetComponent<Enemy>().OriginalHealth += 100f;
                Enemy.GetComponent<Enemy>().OriginalSpeed += 0.1f;
            }
            else if (WaveLevel > 3 && WaveLevel <= 10)
            {
                // Health is rounded to a whole number after scaling: 200 becomes 230 here at
                // levels 4 to 10, and 1000 becomes 1100 above level 10, where speed also rises by
                // 0.7 per round instead of 0.1.
                Enemy.GetComponent<Enemy>().OriginalHealth *= 1.15f;
                Enemy.GetComponent<Enemy>().OriginalSpeed += 0.1f;
                Enemy.GetComponent<Enemy>().OriginalHealth = Mathf.RoundToInt(Enemy.GetComponent<Enemy>().OriginalHealth);
            }
            else if (WaveLevel > 10)
            {
                Enemy.GetComponent<Enemy>().OriginalHealth *= 1.1f;
                Enemy.GetComponent<Enemy>().OriginalSpeed += 0.7f;
                Enemy.GetComponent<Enemy>().OriginalHealth = Mathf.RoundToInt(Enemy.GetComponent<Enemy>().OriginalHealth);
            }
        }
        // Kept for Update to save once this wave is cleared.
        enemyhealth = EnemyPoolObjects[0].GetComponent<Enemy>().OriginalHealth;
        enemyspeed = EnemyPoolObjects[0].GetComponent<Enemy>().OriginalSpeed;
    }


    /// <summary>
    /// Sets this round's pool stats, shows the pause button's first child again, and starts
    /// EnemyPool for any WaveLevel of 1 or more.
    /// </summary>
    public void StartWave2()
    {
        ResetEnemy();

        GameObject PauseButton = GameObject.FindGameObjectWithTag("PauseButton");
        PauseButton.transform.GetChild(0).gameObject.SetActive(true);

        if (WaveLevel == 1)
        {
            StartCoroutine(EnemyPool());
        }
        if (WaveLevel > 1)
        {
            StartCoroutine(EnemyPool());
        }
    }

    /// <summary>
    /// Activates pooled enemies until EnemyCount reaches the wave's target in EnemiesSpawned, then
    /// clears WaveStart so Update can detect the cleared wave.
    /// </summary>
    public IEnumerator EnemyPool()
    {
        if (WaveStart)
        {

            while (EnemiesSpawned != EnemyCount)
            {
                // PauseWave in PlayerPrefs halts spawning. It is checked again after the delay, so
                // a pause begun meanwhile skips that spawn.
                while (PlayerPrefs.GetInt("PauseWave") == 1)
                {
                    yield return null;
                }

                float RandomTime = Random.Range(1f, 2f);
                // Faster enemies spawn closer together: a 1.5 s draw at speed 1.5 waits 1 s.
                yield return new WaitForSeconds(RandomTime / enemyspeed);

                if (PlayerPrefs.GetInt("PauseWave") == 0)
                {
                    // Picks any idle pool object; because it is removed below, an active enemy
                    // cannot be picked twice.
                    int RandomEnemyPosition = Random.Range(0, DeadEnemyObjects.Count);

                    // Resets everything an earlier life could have changed: position, flags,
                    // freeze timer, ice box, rotation, and health and speed from the Original
                    // values ResetEnemy set.
                    DeadEnemyObjects[RandomEnemyPosition].transform.position = SpawnPoint;
                    DeadEnemyObjects[RandomEnemyPosition].SetActive(true);
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().alive = true;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().direction = 1;
                    DeadEnemyObjects[RandomEnemyPosition].tag = "enemy";
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().frozen = false;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().isFrozen = false;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().distance = 100;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().FrozenTime = 0;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().IceBox.SetActive(false);
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().bubbled = false;

                    DeadEnemyObjects[RandomEnemyPosition].transform.rotation = Quaternion.identity;

                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().health = DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().OriginalHealth;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().speed = DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().OriginalSpeed;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().HealthBar.maxValue = DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().OriginalHealth;
                    DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().HealthBar.value = DeadEnemyObjects[RandomEnemyPosition].GetComponent<Enemy>().OriginalHealth;
                    DeadEnemyObjects.Remove(DeadEnemyObjects[RandomEnemyPosition]);
                    EnemyCount++;
                }
                yield return null;
            }
        }
        // Reached after the loop, or at once when WaveStart is false; either way, Update may now
        // check for a cleared wave.
        WaveStart = false;
        EnemyCount = 0;
        yield break;
    }
    /// <summary>
    /// Clones random Enemies prefabs, one per frame, instead of using the pool, spreading them
    /// along the lane and numbering them by EnemyPlace. AddEnemy keeps an overlapping run from
    /// repeating the stat step until the first run finishes.
    /// </summary>
    public IEnumerator StartWave()
    {

        EnemyCount = 0;
        if (WaveLevel == 1)
        {
            EnemyHealthMultiplier1();
        }
        if (WaveLevel > 1 && !AddEnemy)
        {
            EnemyHealthMultiplier1();
            AddEnemy = true;
        }

        while (EnemiesSpawned != EnemyCount)
        {
            // SpawnPoint uses the position before it is advanced. On meadow the first enemy spawns
            // at x = 9 and the next 1 to 2 units further along +x; on mini_island it starts at z =
            // -15 and moves toward -z.
            if (PlayerPrefs.GetString("map") == "")
            { // SpawnPoint for Meadow and Candy Island
                SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
            }
            if (PlayerPrefs.GetString("map") == "meadow_island")
            { // SpawnPoint for Meadow and Candy Island
                SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
            }
            if (PlayerPrefs.GetString("map") == "candy_island")
            { // SpawnPoint for Meadow and Candy Island
                SpawnPoint = new Vector3(EnemyPosition, 0.22f, -4f);
            }
            if (PlayerPrefs.GetString("map") == "mini_island")
            { // Spawn point for Mini Island
                SpawnPoint = new Vector3(-2f, 0.22f, EnemyPosition);
            }

            if (EnemyPositionPlus)
            {
                EnemyPosition += Random.Range(1f, 2f);
            }
            else
            {
                EnemyPosition -= Random.Range(1f, 2f);
            }
            EnemyCount++;
            EnemyPlace++;
            GameObject SpawnedEnemy = Instantiate(Enemies[Random.Range(0, Enemies.Length)], SpawnPoint, Quaternion.identity);
            SpawnedEnemy.SetActive(true);
            SpawnedEnemy.GetComponent<Enemy>().EnemyPlace = EnemyPlace;
            yield return null;

        }
        if (EnemiesSpawned == EnemyCount)
        {
            // Records EnemyWave's size as the round's kill count and resets the counters.
            // EnemyPosition is not reset, so a later run continues from where this one stopped.
            PlayerPrefs.SetInt("RoundEnemyKilled", EnemyWave.Count);
            WaveStart = false;
            EnemyCount = 0;
            EnemyPlace = 0;
            AddEnemy = false;
            yield break;
        }
    }

    /// <summary>
    /// Pulses WaveUI for 0.6 s. With time scale 1, the scale grows from 1 to 1.5 over the first 0.2
    /// s, reaching 1.25 at t = 0.1.
    /// </summary>
    IEnumerator AnimateRoundUI()
    {
        float t = 0f;
        float HighlightTime = 0.6f;

        while (HighlightTime > t)
        {
            Vector3 wavelocalscale = WaveUI.transform.localScale;
            WaveUI.transform.localScale = new Vector3(Mathf.Lerp(1, 1.5f, t / 0.2f * Time.timeScale), Mathf.Lerp(1, 1.5f, t / 0.2f * Time.timeScale), Mathf.Lerp(1, 1.5f, t / 0.2f * Time.timeScale));

            // Once the first lerp has clamped at 1.5, this eases from the previous frame's scale
            // toward 1 with t / 0.4, reaching 1 at t = 0.4 and holding it until the loop ends.
            if (WaveUI.transform.localScale == new Vector3(1.5f, 1.5f, 1.5f))
            {
                WaveUI.transform.localScale = new Vector3(Mathf.Lerp(wavelocalscale.x, 1, t / 0.4f * Time.timeScale), Mathf.Lerp(wavelocalscale.x, 1, t / 0.4f * Time.timeScale), Mathf.Lerp(wavelocalscale.x, 1, t / 0.4f * Time.timeScale));
            }
            t = t + Time.deltaTime;
            yield return null;
        }
    }
}
