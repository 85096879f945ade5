/*
 * Runs the tile-based build and upgrade interface of a tower-defense scene. While the game is not
 * over, Update raycasts held mouse or touch input against tagged tiles: an empty "BuildTile" opens
 * the build panel, a "BuiltTile" opens the upgrade panel, and any other hit or no hit closes both.
 * The Show*Info methods keep the selected tower type, its preview model, its info panel and the
 * range circle in step. BuildTower turns that selection into a placed, saved tower parented under
 * the tile. Update also re-checks buy buttons against MoneyScript.TotalMoney every frame and runs
 * three 30-second army timers that advance only while the wave is not paused. SelectedTile,
 * PreviousSelectedTile and BuildPosition are shared by all these paths, so a tile click must set
 * them before any panel button acts on the tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Expects a BuildModelUI component on the same GameObject, read through GetComponent for the
/// rotate button, the upgrade UI, the built-tile panel and the instant upgrade button.
/// </summary>
public class build : MonoBehaviour
{
    /// <summary>
    /// Its GlobalScript component supplies the game-over and wave-paused flags, notifications, the
    /// upgrade tutorial object and the army count and level texts.
    /// </summary>
    public GameObject GlobalScript;
    /// <summary>
    /// Read for TotalMoney before enabling buy buttons; every deduction or refund here is followed
    /// by SaveMoney.
    /// </summary>
    public Money MoneyScript;
    public GoogleAnalyticsV4 googleAnalytics;
    public GameObject Sounds;
    public GameObject BuildUI;
    public GameObject UpgradeUI;
    /// <summary>
    /// Range circle shown under the selected tile at y -0.3 and hidden by parking it at y 999. Its
    /// x/z scale is the range divided by 1.2.
    /// </summary>
    public GameObject BuildRange;
    public GameObject UpgradeRange;
    public Button TurretInfo;
    public Button LaserInfo;
    public Button MissileInfo;
    public Button FreezerInfo;
    public Button SuperTurretInfo;
    public Button FlameThrowerInfo;
    public Button BubblegunInfo;
    public Button DeployArmyInfo;
    public Button AddSoldierInfo;
    public Button UpgradeSoldierDamageInfo;
    public GameObject TurretInfoPanel;
    public GameObject LaserInfoPanel;
    public GameObject MissileInfoPanel;
    public GameObject FreezerInfoPanel;
    public GameObject SuperTurretInfoPanel;
    public GameObject FlameThrowerInfoPanel;
    public GameObject BubblegunInfoPanel;
    public GameObject DeployArmyPanel;
    public GameObject AddSoldierPanel;
    public GameObject UpgradeSoldierDamagePanel;
    public Button BuildTurretButton;
    public Button BuildLaserButton;
    public Button BuildMissileButton;
    public Button BuildFreezerButton;
    public Button BuildSuperTurretButton;
    public Button BuildFlameThrowerButton;
    public Button BuildBubblegunButton;
    public Button UpgradeButton;
    public Button DeleteButton;
    public Button DeployArmyButton;
    public Button AddSoldierButton;
    public Button UpgradeArmyButton;
    public Button WeaponTabButton;
    public Button WeaponTabButton2;
    public Button ArmyTabButton;
    public GameObject BuildPanel;
    public GameObject UpgradePanel;
    public Text BuildCost;
    public Text UpgradeCost;
    public Text UpgradeName;
    public Text BuildInfoBubbleText;
    public Text BuildDescriptionBubbleText;
    public GameObject UpgradeMaxLevel;
    public GameObject UpgradeButtonObject;
    /// <summary>
    /// For Turrets, Lasers, Missiles, Freezers and SuperTurrets, element 1 is the prefab the build
    /// buttons instantiate and also the prefab whose cost decides whether the button is enabled;
    /// FlameThrower and Bubblegun are single prefabs used the same way.
    /// </summary>
    public GameObject[] Turrets;
    public GameObject[] Lasers;
    public GameObject[] Missiles;
    public GameObject[] Freezers;
    public GameObject[] SuperTurrets;
    public GameObject FlameThrower;
    public GameObject Bubblegun;
    /// <summary>
    /// Preview models by index: 0 turret, 1 laser, 2 missile, 3 freezer, 4 super turret, 5
    /// flamethrower, 6 bubblegun. Each Show*Info method uses its own index, and HideBuildModels
    /// disables exactly the first seven.
    /// </summary>
    public GameObject[] BuildModels;
    /// <summary>
    /// One image per upgrade level, lit by ShowUpgrade from the first star up to the selected
    /// tower's level.
    /// </summary>
    public GameObject[] Stars;
    public GameObject Soldier;
    /// <summary>
    /// Last tile hit by the raycast. Most methods dereference it, so a tile click has to happen
    /// before tab, info or build buttons can act.
    /// </summary>
    public GameObject SelectedTile;
    /// <summary>
    /// Stops ShowBuilder or ShowUpgrade from re-running every frame while the button is held on the
    /// same tile; setting it to null lets the next hit on that tile reopen the panel.
    /// </summary>
    public GameObject PreviousSelectedTile;
    /// <summary>
    /// The tower object on the selected built tile, taken from the tile's first child.
    /// </summary>
    private GameObject SelectedTower;
    private int SelectedTileLevel;
    private int MaxUpgrades;
    private GameObject NextUpgrade;
    private int NextUpgradeRange;
    /// <summary>
    /// Spawn point for previews and real towers: tile x and z, with y 0.5 above the top of the
    /// tile's renderer bounds. ShowBuilder sets it before calling any Show*Info method that uses
    /// it.
    /// </summary>
    private Vector3 BuildPosition;
    private Vector3 UpgradePosition;
    public GameObject BuildInfoBubble;
    public GameObject BuildDescriptionBubble;
    public GameObject[] Particles;
    public Text UpgradeInfo;
    public Text UpgradeText;
    public GameObject WeaponSelect;
    public GameObject WeaponSelect2;
    public GameObject ArmySelect;
    /// <summary>
    /// True from DeployArmy until the healing timer in Update finishes and re-enables the deploy
    /// button.
    /// </summary>
    public bool Deployed;
    /// <summary>
    /// True from AddSoldier until Update spawns the trained soldier; while true the add button
    /// stays disabled.
    /// </summary>
    public bool AddingSoldier;
    /// <summary>
    /// True from UpgradeArmy until Update applies the damage bonus; while true the train button
    /// stays disabled.
    /// </summary>
    public bool UpgradingArmy;
    /// <summary>
    /// Seconds counted toward the 30-second heal; they accumulate only when no "soldier" object
    /// remains and the wave is not paused.
    /// </summary>
    private float DeployDelayTime;
    public Slider DeploySlider;
    private float AddSoldierDelayTime;
    public Slider AddSoldierSlider;
    private float UpgradeArmyDelayTime;
    public Slider UpgradeArmySlider;
    /// <summary>
    /// Cached copy of MoneyScript.TotalMoney, refreshed in Update and in the tower Show*Info
    /// methods; ShowAddSoldierInfo reads only this cached value.
    /// </summary>
    private int TotalMoney;
    private GameObject[] CurrentSelectedBuildType;
    private Sounds SoundsComponent;
    private AudioSource AudioComponent;
    private Vector3 SelectedTileScreenPoint;
    private GlobalScript GlobalScriptComponent;
    /// <summary>
    /// Shown as "x N" in the army count text; starts at 5 and rises by one per trained soldier.
    /// </summary>
    private int SoldierCount = 5;
    /// <summary>
    /// Damage given to newly trained soldiers. Each army upgrade adds 50 here as well as to
    /// existing soldiers, so new recruits match the rest.
    /// </summary>
    private int SoldierDamage = 50;
    private int ArmyLevel = 1;
    /// <summary>
    /// Name of the last tower info shown. ShowBuilder and the weapon tabs use it to reopen the same
    /// selection; it starts as "Turret".
    /// </summary>
    private string BuildSelection = "Turret";
    private string ArmySelection = "DeployArmy";
    private int towercount;
    private int armydeploycount;
    /// <summary>
    /// Preview model of the current selection. BuildTower copies its rotation onto the new tower,
    /// so the preview's orientation carries over to the built tower.
    /// </summary>
    public GameObject CurrentBuildModel;

    public List<string> towerlist = new List<string>();

    /// <summary>
    /// Wires every button listener once, starts with the build UI hidden, and caches the sound,
    /// audio and global components that later methods use without null checks.
    /// </summary>
    void Start()
    {
        BuildUI.SetActive(false);
        TurretInfo.onClick.AddListener(ShowTurretInfo);
        LaserInfo.onClick.AddListener(ShowLaserInfo);
        MissileInfo.onClick.AddListener(ShowMissileInfo);
        FreezerInfo.onClick.AddListener(ShowFreezerInfo);
        SuperTurretInfo.onClick.AddListener(ShowSuperTurretInfo);
        FlameThrowerInfo.onClick.AddListener(ShowFlameThrowerInfo);
        BubblegunInfo.onClick.AddListener(ShowBubblegunInfo);
        DeployArmyInfo.onClick.AddListener(ShowDeployArmyInfo);
        AddSoldierInfo.onClick.AddListener(ShowAddSoldierInfo);
        UpgradeSoldierDamageInfo.onClick.AddListener(ShowUpgradeSoldierDamageInfo);

        DeployArmyButton.onClick.AddListener(DeployArmy);
        AddSoldierButton.onClick.AddListener(AddSoldier);
        UpgradeArmyButton.onClick.AddListener(UpgradeArmy);
        WeaponTabButton.onClick.AddListener(ShowWeaponSelect);
        WeaponTabButton2.onClick.AddListener(ShowWeaponSelect2);
        ArmyTabButton.onClick.AddListener(ShowArmySelect);

        // Each lambda reads its prefab array element when it is clicked, not here, so reassigning
        // the array later still affects what gets built.
        BuildTurretButton.onClick.AddListener(() => { BuildTower("Turret", Turrets[1]); });
        BuildLaserButton.onClick.AddListener(() => { BuildTower("Laser", Lasers[1]); });
        BuildMissileButton.onClick.AddListener(() => { BuildTower("Missile", Missiles[1]); });
        BuildFreezerButton.onClick.AddListener(() => { BuildTower("Freezer", Freezers[1]); });
        BuildSuperTurretButton.onClick.AddListener(() => { BuildTower("Superturret", SuperTurrets[1]); });
        BuildFlameThrowerButton.onClick.AddListener(() => { BuildTower("FlameThrower", FlameThrower); });
        BuildBubblegunButton.onClick.AddListener(() => { BuildTower("Bubblegun", Bubblegun); });

        UpgradeButton.onClick.AddListener(Upgrade);
        DeleteButton.onClick.AddListener(Delete);

        SoundsComponent = Sounds.GetComponent<Sounds>();
        // Plays one-shot sounds from the AudioSource on the Sounds object, using the clips held by
        // its Sounds component.
        AudioComponent = Sounds.GetComponent<Sounds>().GetComponent<AudioSource>();
        PreviousSelectedTile = null;
        GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
    }

    /// <summary>
    /// Switches to the first weapon page. It dims the other two tabs, closes the open info panel
    /// and reopens the info for the remembered BuildSelection.
    /// </summary>
    void ShowWeaponSelect()
    {
        WeaponSelect.SetActive(true);
        WeaponSelect2.SetActive(false);
        ArmySelect.SetActive(false);
        // Inactive tabs get white at 0.3 alpha and the active tab full alpha; the other tab
        // methods use the same scheme.
        Color ArmyTabColor = Color.white;
        ArmyTabColor.a = 0.3f;
        ArmyTabButton.GetComponent<Image>().color = ArmyTabColor;
        Color WeaponTab2Color = Color.white;
        WeaponTab2Color.a = 0.3f;
        WeaponTabButton2.GetComponent<Image>().color = WeaponTab2Color;
        Color WeaponTabColor = Color.white;
        WeaponTabColor.a = 1f;
        WeaponTabButton.GetComponent<Image>().color = WeaponTabColor;
        // FindWithTag returns a single active object, so this hides whichever info panel is open
        // before the Show*Info call below opens the matching one.
        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }

        // An empty selection falls back to the turret. At most one of the following branches
        // matches, since each compares against a different name.
        if (BuildSelection == "")
        {
            ShowTurretInfo();
        }

        if (BuildSelection == "Turret")
        {
            ShowTurretInfo();
        }

        if (BuildSelection == "Laser")
        {
            ShowLaserInfo();
        }

        if (BuildSelection == "Missile")
        {
            ShowMissileInfo();
        }

        if (BuildSelection == "Freezer")
        {
            ShowFreezerInfo();
        }

        if (BuildSelection == "SuperTurret")
        {
            ShowSuperTurretInfo();
        }

        if (BuildSelection == "FlameThrower")
        {
            ShowFlameThrowerInfo();
        }

        if (BuildSelection == "Bubblegun")
        {
            ShowBubblegunInfo();
        }

        // Re-centres the range circle on the selected tile at y 0.
        BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, 0, SelectedTile.transform.position.z);
        // The description bubble's second child is shown only when the global WeaponBubble flag is
        // set.
        if (GlobalScriptComponent.WeaponBubble == true)
        BuildDescriptionBubble.transform.GetChild(1).gameObject.SetActive(true);

    }

    /// <summary>
    /// Switches to the second weapon page. The rotate button is hidden first and re-shown only for
    /// Freezer, FlameThrower and Bubblegun, the same three selections whose Show*Info methods
    /// enable it.
    /// </summary>
    void ShowWeaponSelect2()
    {
        WeaponSelect.SetActive(false);
        WeaponSelect2.SetActive(true);
        ArmySelect.SetActive(false);
        Color ArmyTabColor = Color.white;
        ArmyTabColor.a = 0.3f;
        ArmyTabButton.GetComponent<Image>().color = ArmyTabColor;
        Color WeaponTab2Color = Color.white;
        WeaponTab2Color.a = 1f;
        WeaponTabButton2.GetComponent<Image>().color = WeaponTab2Color;
        Color WeaponTabColor = Color.white;
        WeaponTabColor.a = 0.3f;
        WeaponTabButton.GetComponent<Image>().color = WeaponTabColor;
        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }

        GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);

        if (BuildSelection == "")
        {
            ShowTurretInfo();
        }
        if (BuildSelection == "Turret")
        {
            ShowTurretInfo();
        }

        if (BuildSelection == "Laser")
        {
            ShowLaserInfo();
        }

        if (BuildSelection == "Missile")
        {
            ShowMissileInfo();
        }

        if (BuildSelection == "Freezer")
        {
            ShowFreezerInfo();
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        if (BuildSelection == "SuperTurret")
        {
            ShowSuperTurretInfo();
        }

        if (BuildSelection == "FlameThrower")
        {
            ShowFlameThrowerInfo();
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        if (BuildSelection == "Bubblegun")
        {
            ShowBubblegunInfo();
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, 0, SelectedTile.transform.position.z);
    }

    /// <summary>
    /// Switches to the army page. It hides all tower previews, the range circle, the info bubble,
    /// the description bubble and the rotate button, then always opens the deploy-army info.
    /// </summary>
    void ShowArmySelect()
    {
        WeaponSelect.SetActive(false);
        WeaponSelect2.SetActive(false);
        ArmySelect.SetActive(true);
        HideBuildModels();
        // Parks the range circle at y 999 over the tile, which hides it while army options are
        // shown.
        if (BuildRange.transform.position.y != 999)
        {
            BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, 999f, SelectedTile.transform.position.z);
        }
        BuildInfoBubble.SetActive(false);
        BuildDescriptionBubble.transform.GetChild(1).gameObject.SetActive(false);
        GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);
        Color ArmyTabColor = Color.white;
        ArmyTabColor.a = 1f;
        ArmyTabButton.GetComponent<Image>().color = ArmyTabColor;
        Color WeaponTabColor = Color.white;
        WeaponTabColor.a = 0.3f;
        WeaponTabButton.GetComponent<Image>().color = WeaponTabColor;
        Color WeaponTab2Color = Color.white;
        WeaponTab2Color.a = 0.3f;
        WeaponTabButton2.GetComponent<Image>().color = WeaponTab2Color;
        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");
        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }
        ShowDeployArmyInfo();
    }

    /// <summary>
    /// Per-frame driver: tile picking, button affordability, button animation and the three army
    /// timers. None of this runs once GlobalScript reports game over.
    /// </summary>
    void Update()
    {
        if (GlobalScriptComponent.GameOver == false)
        {

            // GetMouseButton stays true on every frame the button is held, so the selection logic
            // below runs repeatedly and relies on PreviousSelectedTile to act only once.
            if (Input.GetMouseButton(0))
            {
                // The touch finger id, or -1 for the mouse, tells the EventSystem which pointer to
                // test, so taps on UI elements never select the tile behind them.
                if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        GlobalScriptComponent.UpgradeTutorial.SetActive(false);
                        // A hit on anything that is not a tile closes the build and upgrade UI and
                        // clears the remembered tile.
                        if (hit.transform.gameObject.tag != "BuildTile" && hit.transform.gameObject.tag != "BuiltTile")
                        {
                            DisableBuilder();
                            PreviousSelectedTile = null;
                        }

                        // A different empty tile clears PreviousSelectedTile and reopens the
                        // builder. Holding on the same tile keeps the previous value and skips
                        // ShowBuilder.
                        if (hit.transform.tag == "BuildTile")
                        {
                            SelectedTile = hit.transform.gameObject;
                            if (hit.transform.gameObject != PreviousSelectedTile)
                            {
                                PreviousSelectedTile = null;
                            }
                            if (PreviousSelectedTile == null)
                            {
                                ShowBuilder();
                                PreviousSelectedTile = hit.transform.gameObject;
                            }
                        }

                        // For a built tile the builder is closed first, then the upgrade panel is
                        // opened once per new selection.
                        if (hit.transform.tag == "BuiltTile")
                        {
                            SelectedTile = hit.transform.gameObject;
                            if (hit.transform.gameObject != PreviousSelectedTile)
                            {
                                PreviousSelectedTile = null;
                            }
                            if (PreviousSelectedTile == null)
                            {
                                DisableBuilder();
                                ShowUpgrade();
                                PreviousSelectedTile = hit.transform.gameObject;
                            }
                        }
                    }
                    else
                    {
                        // A raycast that hits nothing is treated like clicking off the tiles.
                        DisableBuilder();
                        PreviousSelectedTile = null;
                    }
                }
            }

            // While the upgrade panel is open, the tower reference, range circle and upgrade
            // button are refreshed every frame.
            if (GetComponent<BuildModelUI>().UpgradeUI.activeSelf)
            {
                // When the tile has no children, SelectedTower keeps its previous value.
                if (SelectedTile.transform.childCount > 0)
                {
                    SelectedTower = SelectedTile.transform.GetChild(0).gameObject;
                }

                NextUpgrade = SelectedTower.GetComponent<TowerUpgrade>().NextUpgrade;

                // Sizes the circle from the tower's current range; for example, range 6 gives an
                // x/z scale of 5. This lets an upgrade that changes range resize the circle.
                BuildRange.transform.localScale = new Vector3(SelectedTower.GetComponent<TowerMain>().range / 1.2f, 1, SelectedTower.GetComponent<TowerMain>().range / 1.2f);

                // Only a tower that is not mid-upgrade and below level 3 gets its upgrade button
                // set here. Otherwise the button keeps whatever state Upgrade or other code gave
                // it.
                if (SelectedTower.GetComponent<TowerUpgrade>().upgrading != true)
                {
                    if (SelectedTower.GetComponent<TowerMain>().level < 3)
                    {
                        TotalMoney = MoneyScript.TotalMoney;

                        if (TotalMoney >= NextUpgrade.GetComponent<TowerMain>().cost)
                        {
                            UpgradeButton.interactable = true;
                        }
                        else
                        {
                            UpgradeButton.interactable = false;
                        }
                    }
                }
            }

            // While the build panel is open, each tower button is enabled exactly when the tile is
            // buildable and the money covers its prefab's cost.
            if (BuildUI.activeSelf)
            {
                TotalMoney = MoneyScript.TotalMoney;
                // On a non-buildable tile the buttons are not changed here; the active Show*Info
                // method has already disabled its own button.
                if (SelectedTile.GetComponent<Tile>().buildable == true)
                {
                    if (TotalMoney >= Turrets[1].GetComponent<TowerMain>().cost)
                    {
                        BuildTurretButton.interactable = true;
                    }
                    else
                    {
                        BuildTurretButton.interactable = false;
                    }

                    if (TotalMoney >= Lasers[1].GetComponent<TowerMain>().cost)
                    {
                        BuildLaserButton.interactable = true;
                    }
                    else
                    {
                        BuildLaserButton.interactable = false;
                    }

                    if (TotalMoney >= Missiles[1].GetComponent<TowerMain>().cost)
                    {
                        BuildMissileButton.interactable = true;
                    }
                    else
                    {
                        BuildMissileButton.interactable = false;
                    }

                    if (TotalMoney >= Freezers[1].GetComponent<TowerMain>().cost)
                    {
                        BuildFreezerButton.interactable = true;
                    }
                    else
                    {
                        BuildFreezerButton.interactable = false;
                    }

                    if (TotalMoney >= SuperTurrets[1].GetComponent<TowerMain>().cost)
                    {
                        BuildSuperTurretButton.interactable = true;
                    }
                    else
                    {
                        BuildSuperTurretButton.interactable = false;
                    }

                    if (TotalMoney >= FlameThrower.GetComponent<TowerMain>().cost)
                    {
                        BuildFlameThrowerButton.interactable = true;
                    }
                    else
                    {
                        BuildFlameThrowerButton.interactable = false;
                    }

                    if (TotalMoney >= Bubblegun.GetComponent<TowerMain>().cost)
                    {
                        BuildBubblegunButton.interactable = true;
                    }
                    else
                    {
                        BuildBubblegunButton.interactable = false;
                    }
                }

                // 200 is the amount AddSoldier deducts. The button stays disabled for the whole
                // training period even if money allows.
                if (AddingSoldier == false)
                {
                    if (TotalMoney >= 200)
                    {
                        AddSoldierButton.interactable = true;
                    }
                    else
                    {
                        AddSoldierButton.interactable = false;
                    }
                }
                else
                {
                    AddSoldierButton.interactable = false;
                }

                // 50 is the amount UpgradeArmy deducts; the button stays disabled while training
                // runs.
                if (UpgradingArmy == false)
                {
                    if (TotalMoney >= 50)
                    {
                        UpgradeArmyButton.interactable = true;
                    }
                    else
                    {
                        UpgradeArmyButton.interactable = false;
                    }
                }
                else
                {
                    UpgradeArmyButton.interactable = false;
                }

            }

            // Animator speed 0 freezes a button's animation while it cannot be pressed and 1
            // resumes it. This runs whichever panel is open.
            if (BuildTurretButton.interactable == true)
            {
                BuildTurretButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildTurretButton.GetComponent<Animator>().speed = 0f;
            }

            if (BuildLaserButton.interactable == true)
            {
                BuildLaserButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildLaserButton.GetComponent<Animator>().speed = 0f;
            }

            if (BuildMissileButton.interactable == true)
            {
                BuildMissileButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildMissileButton.GetComponent<Animator>().speed = 0f;
            }

            if (BuildFreezerButton.interactable == true)
            {
                BuildFreezerButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildFreezerButton.GetComponent<Animator>().speed = 0f;
            }

            if (BuildSuperTurretButton.interactable == true)
            {
                BuildSuperTurretButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildSuperTurretButton.GetComponent<Animator>().speed = 0f;
            }

            if (BuildFlameThrowerButton.interactable == true)
            {
                BuildFlameThrowerButton.GetComponent<Animator>().speed = 1f;
            }
            else
            {
                BuildFlameThrowerButton.GetComponent<Animator>().speed = 0f;
            }

            // After deployment, healing starts only once no active object tagged "soldier" is left
            // and the wave is not paused.
            if (Deployed == true)
            {
                if (GameObject.FindWithTag("soldier") == null && GlobalScriptComponent.WavePaused == false)
                {
                    DeployArmyButton.transform.GetChild(0).GetComponent<Text>().text = "HEALING";
                    DeployDelayTime += Time.deltaTime;
                    DeploySlider.GetComponent<Slider>().value += Time.deltaTime;

                    // Once more than 30 seconds have accumulated, the button is restored and every
                    // "soldierDead" object is retagged "soldier", so the next DeployArmy finds
                    // them again.
                    if (DeployDelayTime > 30)
                    {
                        GlobalScriptComponent.NotificationsComponent.AddNotification("Your army is now ready to be deployed again!", "army");
                        DeployArmyButton.transform.GetChild(0).GetComponent<Text>().text = "DEPLOY ARMY";
                        DeployArmyButton.interactable = true;
                        DeployDelayTime = 0f;

                        GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldierDead");

                        for (int i = 0, j = Soldiers.Length; i < j; i++)
                        {
                            Soldiers[i].tag = "soldier";
                        }

                        Deployed = false;
                    }
                }
            }

            // Soldier training advances only while the wave is not paused; the slider moves by the
            // same delta as the timer.
            if (AddingSoldier == true && GlobalScriptComponent.WavePaused == false)
            {
                AddSoldierDelayTime += Time.deltaTime;
                AddSoldierSlider.GetComponent<Slider>().value += Time.deltaTime;

                // After more than 30 seconds, the button UI is restored and a new soldier is
                // spawned with the current SoldierDamage.
                if (AddSoldierDelayTime > 30)
                {
                    GlobalScriptComponent.NotificationsComponent.AddNotification("A new soldier has joined your army", "newsoldier");
                    AddSoldierButton.transform.GetChild(2).GetComponent<Text>().text = "ADD";
                    AddSoldierSlider.GetComponent<Slider>().value = 0f;
                    AddSoldierButton.transform.GetChild(0).gameObject.SetActive(true);
                    AddSoldierButton.transform.GetChild(1).gameObject.SetActive(true);
                    // New soldiers always appear at (1, 0.22, 5), whatever the map.
                    GameObject NewSoldier = Object.Instantiate(Soldier, new Vector3(1f, 0.22f, 5f), Soldier.transform.rotation);
                    NewSoldier.GetComponent<soldier>().damage = SoldierDamage;
                    if (Deployed) NewSoldier.tag = "soldierDead"; // joins the army out there fallen, healed with the others
                    SoldierCount++;
                    AddSoldierDelayTime = 0f;
                    AddSoldierButton.interactable = true;
                    AddingSoldier = false;
                    GlobalScript.GetComponent<GlobalScript>().SoldierCountText.text = "x " + SoldierCount;
                }
            }

            // Army damage training advances on the same 30-second unpaused clock as soldier
            // training.
            if (UpgradingArmy == true && GlobalScriptComponent.WavePaused == false)
            {
                UpgradeArmyDelayTime += Time.deltaTime;
                UpgradeArmySlider.GetComponent<Slider>().value += Time.deltaTime;

                if (UpgradeArmyDelayTime > 30)
                {
                    GlobalScriptComponent.NotificationsComponent.AddNotification("Your army has been upgraded!", "armyupgrade");
                    UpgradeArmySlider.GetComponent<Slider>().value = 0f;
                    UpgradeArmyButton.transform.GetChild(2).GetComponent<Text>().text = "TRAIN";
                    UpgradeArmyButton.transform.GetChild(0).gameObject.SetActive(true);
                    UpgradeArmyButton.transform.GetChild(1).gameObject.SetActive(true);
                    UpgradeArmyButton.interactable = true;

                    // Both live and fallen soldiers get +50 so no one misses the upgrade. Starting
                    // from 50, two upgrades give 150 damage, ArmyLevel 3 and SoldierDamage 150 for
                    // later recruits.
                    GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldier");

                    for (int i = 0, j = Soldiers.Length; i < j; i++)
                    {
                        Soldiers[i].GetComponent<soldier>().damage = Soldiers[i].GetComponent<soldier>().damage + 50;
                    }

                    GameObject[] SoldiersDead = GameObject.FindGameObjectsWithTag("soldierDead");

                    for (int k = 0, l = SoldiersDead.Length; k < l; k++)
                    {
                        SoldiersDead[k].GetComponent<soldier>().damage = SoldiersDead[k].GetComponent<soldier>().damage + 50;
                    }

                    SoldierDamage += 50;
                    ArmyLevel++;
                    GlobalScript.GetComponent<GlobalScript>().ArmyLevelText.text = ArmyLevel.ToString();
                    UpgradeArmyDelayTime = 0f;
                    UpgradingArmy = false;
                }
            }

        }
    }

    /// <summary>
    /// Opens the build panel for the selected empty tile. It positions the bubble and the range
    /// circle, recomputes BuildPosition, then reopens the remembered selection so its preview sits
    /// on the new tile.
    /// </summary>
    void ShowBuilder()
    {
        // Closes the built-tile panel in case the previous selection was a built tile.
        StartCoroutine(GetComponent<BuildModelUI>().HideBuiltSelectUI());

        // Places the description bubble at the screen point 0.8 units above the tile centre.
        SelectedTileScreenPoint = Camera.main.WorldToScreenPoint(new Vector3(SelectedTile.transform.position.x, SelectedTile.transform.position.y + 0.8f, SelectedTile.transform.position.z));
        BuildDescriptionBubble.transform.position = SelectedTileScreenPoint;

        if (GlobalScriptComponent.WeaponBubble == true)
        BuildDescriptionBubble.transform.GetChild(1).gameObject.SetActive(true);
        else
        BuildDescriptionBubble.transform.GetChild(1).gameObject.SetActive(false);

        // Together with the check below, this always leaves the circle under the tile at y -0.3,
        // whatever height it started at.
        if (BuildRange.transform.position.y != 999)
        {
            BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, 999f, SelectedTile.transform.position.z);
        }

        // Must be set before the Show*Info calls below, because they move the preview to
        // BuildPosition.
        if (BuildPosition != new Vector3(SelectedTile.transform.position.x, SelectedTile.transform.GetComponent<Renderer>().bounds.max.y + 0.5f, SelectedTile.transform.position.z))
        {
            BuildPosition = new Vector3(SelectedTile.transform.position.x, SelectedTile.transform.GetComponent<Renderer>().bounds.max.y + 0.5f, SelectedTile.transform.position.z);
        }

        if (BuildRange.transform.position.y == 999)
        {
            BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, -0.3f, SelectedTile.transform.position.z);
        }

        // Yellow marks a tile that can be built on and red one that cannot.
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (BuildRange.GetComponent<BuildRange>().RangeColor != Color.yellow)
            {
                BuildRange.GetComponent<BuildRange>().RangeColor = Color.yellow;
            }
        }
        else
        {
            if (BuildRange.GetComponent<BuildRange>().RangeColor != Color.red)
            {
                BuildRange.GetComponent<BuildRange>().RangeColor = Color.red;
            }
        }

        // The zoom-in animation plays only when the panel was closed; switching tiles with the
        // panel open skips it.
        if (BuildUI.activeSelf == false)
        {
            BuildUI.SetActive(true);
            BuildUI.transform.GetChild(0).GetComponent<UIAnimations>().ZoomInBuild();

        }

        if (BuildSelection == "")
        {
            ShowTurretInfo();
        }

        if (BuildSelection == "Turret")
        {
            ShowTurretInfo();
        }

        if (BuildSelection == "Laser")
        {
            ShowLaserInfo();
        }

        if (BuildSelection == "Missile")
        {
            ShowMissileInfo();
        }

        if (BuildSelection == "Freezer")
        {
            ShowFreezerInfo();
        }

        if (BuildSelection == "SuperTurret")
        {
            ShowSuperTurretInfo();
        }

        if (BuildSelection == "FlameThrower")
        {
            ShowFlameThrowerInfo();
        }

        if (BuildSelection == "Bubblegun")
        {
            ShowBubblegunInfo();
        }

        if (BuildSelection == "DeployArmy")
        {
            ShowDeployArmyInfo();
        }

        // Reopening from the army tab returns to weapon page one. If page two was showing, the
        // next block keeps it and highlights its tab.
        if (WeaponSelect.activeSelf == true || ArmySelect.activeSelf == true)
        {
            Color WeaponTabColor = Color.white;
            WeaponTabColor.a = 1f;
            WeaponTabButton.GetComponent<Image>().color = WeaponTabColor;
            Color ArmyTabColor = Color.white;
            ArmyTabColor.a = 0.3f;
            ArmyTabButton.GetComponent<Image>().color = ArmyTabColor;
            WeaponSelect2.SetActive(false);
            WeaponSelect.SetActive(true);
            ArmySelect.SetActive(false);
        }

        if (WeaponSelect2.activeSelf == true)
        {
            Color WeaponTab2Color = Color.white;
            WeaponTab2Color.a = 1f;
            WeaponTabButton2.GetComponent<Image>().color = WeaponTab2Color;
            WeaponSelect2.SetActive(true);
        }

    }

    /// <summary>
    /// Opens the upgrade panel for a built tile. It hides build buttons, lights stars for the
    /// tower's level, turns the range circle blue and sizes it to the tower.
    /// </summary>
    void ShowUpgrade()
    {
        StartCoroutine(GetComponent<BuildModelUI>().BuiltSelectUI());

        HideBuildButtons();
        SelectedTileLevel = SelectedTile.transform.gameObject.GetComponent<Tile>().level;
        // GetChild(0) needs the built tile to have at least one child; BuildTower parents the new
        // tower under the tile to meet this.
        SelectedTower = SelectedTile.transform.GetChild(0).gameObject;

        int starlevel = 0;
        bool isfirst = true;

        // All stars are dimmed first, so a lower-level tower does not keep stars lit by a previous
        // selection.
        for (int p = 0, q = Stars.Length; p < q; p++)
        {
            Color StarColor = Color.black;
            StarColor.a = 0.2f;
            Stars[p].GetComponent<Image>().color = StarColor;
        }

        // Lights stars in order until the count equals the tower level. For example, level 2
        // lights stars 0 and 1 and leaves the rest dim. A level of 0 or above Stars.Length never
        // stops the loop, so every star is lit.
        for (int i = 0, j = Stars.Length; i < j; i++)
        {
            if (isfirst == true)
            {
                starlevel++;
                Color StarColor = Color.white;
                StarColor.a = 1f;
                Stars[i].GetComponent<Image>().color = StarColor;

                if (starlevel == SelectedTower.GetComponent<TowerMain>().level)
                {
                    isfirst = false;
                }
            }
        }

        BuildRange.GetComponent<BuildRange>().RangeColor = Color.blue;

        UpgradePosition = new Vector3(SelectedTile.transform.position.x, SelectedTile.transform.GetComponent<Renderer>().bounds.max.y + 0.5f, SelectedTile.transform.position.z);
        BuildRange.transform.position = new Vector3(SelectedTile.transform.position.x, -0.3f, SelectedTile.transform.position.z);
        UpgradeRange.transform.position = new Vector3(SelectedTile.transform.position.x, -0.3f, SelectedTile.transform.position.z);
        BuildRange.transform.localScale = new Vector3(SelectedTower.GetComponent<TowerMain>().range / 1.2f, 1, SelectedTower.GetComponent<TowerMain>().range / 1.2f);
    }

    /// <summary>
    /// Disables all seven tower buttons so none can be pressed while the upgrade panel is shown.
    /// </summary>
    void HideBuildButtons()
    {
        if (BuildTurretButton.interactable == true)
        {
            BuildTurretButton.interactable = false;
        }

        if (BuildLaserButton.interactable == true)
        {
            BuildLaserButton.interactable = false;
        }

        if (BuildMissileButton.interactable == true)
        {
            BuildMissileButton.interactable = false;
        }

        if (BuildFreezerButton.interactable == true)
        {
            BuildFreezerButton.interactable = false;
        }

        if (BuildSuperTurretButton.interactable == true)
        {
            BuildSuperTurretButton.interactable = false;
        }

        if (BuildFlameThrowerButton.interactable == true)
        {
            BuildFlameThrowerButton.interactable = false;
        }

        if (BuildBubblegunButton.interactable == true)
        {
            BuildBubblegunButton.interactable = false;
        }
    }

    /// <summary>
    /// Closes every build and upgrade overlay. Each step checks the current state first, so it can
    /// run every frame a non-tile is clicked without restarting animations.
    /// </summary>
    void DisableBuilder()
    {
        if (BuildUI.activeSelf == true)
        {
            StartCoroutine(BuildUI.transform.GetChild(0).GetComponent<UIAnimations>().BuildUIAnimationOUT());
        }

        if (GetComponent<BuildModelUI>().BuiltSelect.activeSelf == true)
        {
            StartCoroutine(GetComponent<BuildModelUI>().HideBuiltSelectUI());
        }

        // (0, 999, 0) is the hidden parking spot for the range circle.
        if (BuildRange.transform.position != new Vector3(0, 999f, 0))
        {
            BuildRange.transform.position = new Vector3(0, 999f, 0);
        }

        if (BuildInfoBubble.activeSelf == true)
        {
            BuildInfoBubble.SetActive(false);
        }

        if (BuildDescriptionBubble.transform.GetChild(1).gameObject.activeSelf == true)
        {
            BuildDescriptionBubble.transform.GetChild(1).gameObject.SetActive(false);
        }

        GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);

        HideBuildModels();
    }

    /// <summary>
    /// Used before showing a single preview, so at most one of the seven previews is visible.
    /// </summary>
    void HideBuildModels()
    {
        BuildModels[0].SetActive(false);
        BuildModels[1].SetActive(false);
        BuildModels[2].SetActive(false);
        BuildModels[3].SetActive(false);
        BuildModels[4].SetActive(false);
        BuildModels[5].SetActive(false);
        BuildModels[6].SetActive(false);
    }

    /// <summary>
    /// Dims every active "BuildSelect" image to 0.3 alpha, then sets the given one to full alpha.
    /// FindGameObjectsWithTag skips inactive objects, so buttons on hidden pages keep their color.
    /// </summary>
    void ActiveButtonHighlight(Image InfoButton)
    {
        GameObject[] BuildSelects = GameObject.FindGameObjectsWithTag("BuildSelect");

        for (int i = 0, j = BuildSelects.Length; i < j; i++)
        {
            Color SelectColor = Color.white;
            SelectColor.a = 0.3f;
            BuildSelects[i].GetComponent<Image>().color = SelectColor;
        }

        Color InfoButtonColor = Color.white;
        InfoButtonColor.a = 1f;
        InfoButton.color = InfoButtonColor;
    }

    /// <summary>
    /// Places the chosen tower on the selected tile, charges its cost, marks the tile as built,
    /// closes the builder and saves. It relies on ShowBuilder having set BuildPosition and a
    /// Show*Info method having set CurrentBuildModel.
    /// </summary>
    void BuildTower(string TileBuild, GameObject BuildModel)
    {

        // During wave 1 every build adds a hint about starting the round.
        if (GlobalScriptComponent.EnemyWaves.GetComponent<EnemyWaves>().WaveLevel == 1)
        {
            GlobalScriptComponent.NotificationsComponent.AddNotification("Start the round by tapping Begin Round", "info");
        }

        // The tile records the tower name and starts at level 1; Delete resets these.
        SelectedTile.transform.gameObject.GetComponent<Tile>().build = TileBuild;
        SelectedTile.transform.gameObject.GetComponent<Tile>().level = 1;
        // Turning the effect off and on again re-runs its enable logic, so it plays again at this
        // tile.
        Particles[1].transform.position = SelectedTile.transform.position;
        Particles[1].SetActive(false);
        Particles[1].SetActive(true);
        // Spawned at BuildPosition with the preview's rotation, which matters for the three
        // rotatable types.
        GameObject Tower = Object.Instantiate(BuildModel, BuildPosition, CurrentBuildModel.transform.rotation);
        // Parenting under the tile is what lets ShowUpgrade and Delete find the tower as the
        // tile's child.
        Tower.transform.parent = SelectedTile.transform;
        Tower.SetActive(false);
        Tower.SetActive(true);
        // Charges the prefab's own cost, the same value the button enable checks compared against.
        MoneyScript.DeductMoney(BuildModel.GetComponent<TowerMain>().cost);
        MoneyScript.SaveMoney();
        StartCoroutine(BuildUI.transform.GetChild(0).GetComponent<UIAnimations>().BuildUIAnimationOUT());
        BuildRange.transform.position = new Vector3(0, 999f, 0);
        // The new tag sends the next click on this tile down the upgrade path in Update.
        SelectedTile.tag = "BuiltTile";
        HideBuildModels();
        DisableBuilder();
        AudioComponent.PlayOneShot(SoundsComponent.BuildSound, 0.2f);
        AudioComponent.PlayOneShot(SoundsComponent.CoinSound, 1.0f);
        // Cleared so clicking the same tile again opens its upgrade panel at once.
        PreviousSelectedTile = null;
        // Registered with UniqueObjectManager and saved right away so the new tower is included in
        // the save.
        UniqueObjectManager.CreatedObjects.Add(Tower);
        GameObject.FindWithTag("SaveManager").GetComponent<UniqueSaveManager>().Save();
        towercount = towercount + 1;

        // A tower built while the wave is paused starts disabled, like the existing ones.
        if (GlobalScriptComponent.WavePaused == true)
        {
            Tower.GetComponent<TowerMain>().DisableTower();
        }

    }

    /// <summary>
    /// Each tower Show*Info method follows the same pattern: record the selection, set the preview
    /// and text, set its own button's affordability, show its preview and info panel, set the
    /// rotate button, and size the range circle.
    /// </summary>
    void ShowTurretInfo()
    {
        BuildSelection = "Turret";
        CurrentBuildModel = BuildModels[0];
        BuildDescriptionBubbleText.text = "HIGH FIRERATE\nMEDIUM DAMAGE";

        TotalMoney = MoneyScript.TotalMoney;
        // A non-buildable tile disables this tower's button regardless of money.
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= Turrets[1].GetComponent<TowerMain>().cost)
            {
                BuildTurretButton.interactable = true;
            }
            else
            {
                BuildTurretButton.interactable = false;
            }
        }
        else
        {
            BuildTurretButton.interactable = false;
        }

        // Other previews are hidden only when this one is not already showing, which avoids work
        // on repeated calls.
        if (BuildModels[0].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[0].SetActive(true);
        }

        // Swaps info panels only if this one is closed, hiding the one active "BuildInfo" panel
        // first.
        if (TurretInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            TurretInfoPanel.SetActive(true);
        }

        if (BuildModels[0].transform.position != BuildPosition)
        {
            BuildModels[0].transform.position = BuildPosition;
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == true)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);
        }

        // Dividing by 1.2 scales every axis, so this gives about (2.5, 0.83, 2.5).
        Vector3 newscale = new Vector3(3f, 1f, 3f);

        if (BuildRange.transform.localScale != newscale / 1.2f)
        {
            BuildRange.transform.localScale = newscale / 1.2f;
        }

        ActiveButtonHighlight(TurretInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Same pattern as the turret for the laser. The preview and range are set without the change
    /// checks, and the 5-wide circle becomes about 4.17.
    /// </summary>
    void ShowLaserInfo()
    {
        BuildSelection = "Laser";
        CurrentBuildModel = BuildModels[1];
        BuildDescriptionBubbleText.text = "LOW FIRERATE\nHIGH DAMAGE";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= Lasers[1].GetComponent<TowerMain>().cost)
            {
                BuildLaserButton.interactable = true;
            }
            else
            {
                BuildLaserButton.interactable = false;
            }
        }
        else
        {
            BuildLaserButton.interactable = false;
        }

        if (BuildModels[1].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[1].SetActive(true);
        }

        if (LaserInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            LaserInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == true)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);
        }

        BuildModels[1].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(5f, 1f, 5f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(LaserInfo.GetComponent<Image>());

    }

    /// <summary>
    /// Missile version of the pattern; the 7-wide circle scales to about 5.83.
    /// </summary>
    void ShowMissileInfo()
    {
        BuildSelection = "Missile";
        CurrentBuildModel = BuildModels[2];
        BuildDescriptionBubbleText.text = "SUPER LOW FIRERATE\nSUPER HIGH DAMAGE";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= Missiles[1].GetComponent<TowerMain>().cost)
            {
                BuildMissileButton.interactable = true;
            }
            else
            {
                BuildMissileButton.interactable = false;
            }
        }
        else
        {
            BuildMissileButton.interactable = false;
        }

        if (BuildModels[2].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[2].SetActive(true);
        }

        if (MissileInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            MissileInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == true)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);
        }

        BuildModels[2].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(7f, 1f, 7f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(MissileInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Freezer version. The (1, 1, 3) scale gives a narrow strip about 0.83 by 2.5 instead of a
    /// circle, and the rotate button is turned on.
    /// </summary>
    void ShowFreezerInfo()
    {
        BuildSelection = "Freezer";
        CurrentBuildModel = BuildModels[3];
        BuildDescriptionBubbleText.text = "NO DAMAGE\nSLOWS THE ENEMY";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= Freezers[1].GetComponent<TowerMain>().cost)
            {
                BuildFreezerButton.interactable = true;
            }
            else
            {
                BuildFreezerButton.interactable = false;
            }
        }
        else
        {
            BuildFreezerButton.interactable = false;
        }

        if (BuildModels[3].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[3].SetActive(true);
        }

        if (FreezerInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            FreezerInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == false)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        BuildModels[3].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(1f, 1f, 3f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(FreezerInfo.GetComponent<Image>());

    }

    /// <summary>
    /// Super turret version. It uses the same 5-wide range as the laser and hides the rotate
    /// button.
    /// </summary>
    void ShowSuperTurretInfo()
    {
        BuildSelection = "SuperTurret";
        CurrentBuildModel = BuildModels[4];
        BuildDescriptionBubbleText.text = "ULTRA FIRERATE\nULTRA DAMAGE";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= SuperTurrets[1].GetComponent<TowerMain>().cost)
            {
                BuildSuperTurretButton.interactable = true;
            }
            else
            {
                BuildSuperTurretButton.interactable = false;
            }
        }
        else
        {
            BuildSuperTurretButton.interactable = false;
        }

        if (BuildModels[4].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[4].SetActive(true);
        }

        if (SuperTurretInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }
            SuperTurretInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == true)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(false);
        }

        BuildModels[4].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(5f, 1f, 5f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(SuperTurretInfo.GetComponent<Image>());

    }

    /// <summary>
    /// Flamethrower version. It uses the same narrow strip as the freezer and shows the rotate
    /// button.
    /// </summary>
    void ShowFlameThrowerInfo()
    {
        BuildSelection = "FlameThrower";
        CurrentBuildModel = BuildModels[5];
        BuildDescriptionBubbleText.text = "ENDLESS FIRE\nHIGH DAMAGE";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= FlameThrower.GetComponent<TowerMain>().cost)
            {
                BuildFlameThrowerButton.interactable = true;
            }
            else
            {
                BuildFlameThrowerButton.interactable = false;
            }
        }
        else
        {
            BuildFlameThrowerButton.interactable = false;
        }

        if (BuildModels[5].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[5].SetActive(true);
        }

        if (FlameThrowerInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            FlameThrowerInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == false)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        BuildModels[5].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(1f, 1f, 3f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(FlameThrowerInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Bubblegun version. It uses the same narrow strip and rotate button as the freezer and
    /// flamethrower.
    /// </summary>
    void ShowBubblegunInfo()
    {
        BuildSelection = "Bubblegun";
        CurrentBuildModel = BuildModels[6];
        BuildDescriptionBubbleText.text = "FLOATS AWAY\nRANDOM ENEMIES";

        TotalMoney = MoneyScript.TotalMoney;
        if (SelectedTile.GetComponent<Tile>().buildable == true)
        {
            if (TotalMoney >= Bubblegun.GetComponent<TowerMain>().cost)
            {
                BuildBubblegunButton.interactable = true;
            }
            else
            {
                BuildBubblegunButton.interactable = false;
            }
        }
        else
        {
            BuildBubblegunButton.interactable = false;
        }

        if (BuildModels[6].activeSelf == false)
        {
            HideBuildModels();
            BuildModels[6].SetActive(true);
        }


        if (BubblegunInfoPanel.activeSelf == false)
        {
            GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

            if (BuildInfoObject != null)
            {
                BuildInfoObject.SetActive(false);
            }

            BubblegunInfoPanel.SetActive(true);
        }

        if (GetComponent<BuildModelUI>().RotateTowerButton.activeSelf == false)
        {
            GetComponent<BuildModelUI>().RotateTowerButton.SetActive(true);
        }

        BuildModels[6].transform.position = BuildPosition;

        Vector3 newscale = new Vector3(1f, 1f, 3f);

        BuildRange.transform.localScale = newscale / 1.2f;

        ActiveButtonHighlight(BubblegunInfo.GetComponent<Image>());

    }

    /// <summary>
    /// Records the army choice and swaps in the deploy panel. It does not change any button state.
    /// </summary>
    void ShowDeployArmyInfo()
    {
        ArmySelection = "DeployArmy";

        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }

        if (DeployArmyPanel.activeSelf == false)
        {
            DeployArmyPanel.SetActive(true);
        }

        ActiveButtonHighlight(DeployArmyInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Sets the add button from the cached TotalMoney without checking AddingSoldier. While the
    /// build UI is active, Update re-applies the training check on the next frame.
    /// </summary>
    void ShowAddSoldierInfo()
    {
        ArmySelection = "AddSoldier";

        if (TotalMoney >= 200)
        {
            AddSoldierButton.interactable = true;
        }
        else
        {
            AddSoldierButton.interactable = false;
        }

        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }

        if (AddSoldierPanel.activeSelf == false)
        {
            AddSoldierPanel.SetActive(true);
        }

        ActiveButtonHighlight(AddSoldierInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Records the upgrade choice and shows its info panel without changing the train button.
    /// </summary>
    void ShowUpgradeSoldierDamageInfo()
    {
        ArmySelection = "UpgradeArmy";

        GameObject BuildInfoObject = GameObject.FindWithTag("BuildInfo");

        if (BuildInfoObject != null)
        {
            BuildInfoObject.SetActive(false);
        }

        if (UpgradeSoldierDamagePanel.activeSelf == false)
        {
            UpgradeSoldierDamagePanel.SetActive(true);
        }

        ActiveButtonHighlight(UpgradeSoldierDamageInfo.GetComponent<Image>());
    }

    /// <summary>
    /// Sells whatever stands on the selected tile. It refunds each child's RefundAmount, starts its
    /// Remove coroutine and returns the tile to an empty, buildable state.
    /// </summary>
    void Delete()
    {
        // The child count is read once and the children are only handed to Remove coroutines, so
        // the indices stay valid through the loop.
        for (int i = 0, j = SelectedTile.transform.childCount; i < j; i++)
        {
            MoneyScript.AddMoney(SelectedTile.transform.GetChild(i).gameObject.GetComponent<TowerMain>().RefundAmount);
            MoneyScript.SaveMoney();
            StartCoroutine(SelectedTile.transform.GetChild(i).gameObject.GetComponent<TowerMain>().Remove());
        }

        AudioComponent.PlayOneShot(SoundsComponent.CoinSound, 1.0f);
        AudioComponent.PlayOneShot(SoundsComponent.DestroyBuildSound, 1.0f);
        // Resets the tile fields BuildTower set and tags it "BuildTile", so the next click opens
        // the builder.
        SelectedTile.transform.gameObject.GetComponent<Tile>().level = 1;
        SelectedTile.transform.gameObject.GetComponent<Tile>().build = "";
        SelectedTile.transform.tag = "BuildTile";
        Particles[0].transform.position = SelectedTile.transform.position;
        Particles[0].SetActive(false);
        Particles[0].SetActive(true);
        DisableBuilder();
        PreviousSelectedTile = null;
    }

    /// <summary>
    /// Starts the selected tower's upgrade. Setting upgrading makes Update stop toggling the
    /// upgrade button, and the instant-upgrade label shows that tower's InstantUpgradeCost.
    /// </summary>
    void Upgrade()
    {
        AudioComponent.PlayOneShot(SoundsComponent.BuildSound, 0.2f);
        AudioComponent.PlayOneShot(SoundsComponent.CoinSound, 1.0f);
        SelectedTower.GetComponent<TowerUpgrade>().upgrading = true;
        GetComponent<BuildModelUI>().InstantUpgradeButton.transform.GetChild(1).GetComponent<Text>().text = SelectedTower.GetComponent<TowerUpgrade>().InstantUpgradeCost.ToString();

        // Charges the cost of the next upgrade prefab, the same value Update compares against.
        MoneyScript.DeductMoney(SelectedTower.GetComponent<TowerUpgrade>().NextUpgrade.GetComponent<TowerMain>().cost);
        MoneyScript.SaveMoney();

        // Cleared so the next click on this tile reopens the upgrade panel.
        PreviousSelectedTile = null;
    }

    /// <summary>
    /// Sends every object tagged "soldier" into the field in a line that depends on the map name
    /// saved in PlayerPrefs. The deploy button stays disabled until Update finishes healing.
    /// </summary>
    void DeployArmy()
    {
        AudioComponent.PlayOneShot(SoundsComponent.ArmyDeploySound, 1.0f);
        DeployArmyButton.interactable = false;
        DeployArmyButton.transform.GetChild(0).GetComponent<Text>().text = "DEPLOYED";
        Deployed = true;
        DeploySlider.GetComponent<Slider>().value = 0f;

        // The lane is incremented before placing, so on this map five soldiers stand at z 4.5,
        // 5.5, 6.5, 7.5 and 8.5 with x 1.
        if (PlayerPrefs.GetString("map") == "meadow_island")
        {
            GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldier");

            float soldierlane = 3.5f;

            foreach (GameObject Soldier in Soldiers)
            {
                Soldier.GetComponent<soldier>().deploy = true;
                Soldier.GetComponent<soldier>().dead = false;
                soldierlane++;
                Soldier.transform.position = new Vector3(1f, 0.22f, soldierlane);
            }
        }

        // On this map soldiers line up at x -3 going down from z -1: -1, -2, -3 and so on.
        if (PlayerPrefs.GetString("map") == "candy_island")
        {
            GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldier");

            float soldierlane = 0f;

            foreach (GameObject Soldier in Soldiers)
            {
                Soldier.GetComponent<soldier>().deploy = true;
                Soldier.GetComponent<soldier>().dead = false;
                soldierlane--;
                Soldier.transform.position = new Vector3(-3f, 0.22f, soldierlane);
            }
        }

        // On this map soldiers line up at x -2 from z 4 upward.
        if (PlayerPrefs.GetString("map") == "mini_island")
        {
            GameObject[] Soldiers = GameObject.FindGameObjectsWithTag("soldier");

            float soldierlane = 3f;

            foreach (GameObject Soldier in Soldiers)
            {
                Soldier.GetComponent<soldier>().deploy = true;
                Soldier.GetComponent<soldier>().dead = false;
                soldierlane++;
                Soldier.transform.position = new Vector3(-2f, 0.22f, soldierlane);
            }
        }


        armydeploycount = armydeploycount + 1;

    }

    /// <summary>
    /// Charges 200, the amount Update requires to enable this button, and starts the 30-second
    /// training handled in Update.
    /// </summary>
    void AddSoldier()
    {
        MoneyScript.DeductMoney(200);
        MoneyScript.SaveMoney();
        AudioComponent.PlayOneShot(SoundsComponent.CoinSound, 1.0f);
        AddSoldierButton.transform.GetChild(2).GetComponent<Text>().text = "TRAINING";
        AddSoldierButton.transform.GetChild(0).gameObject.SetActive(false);
        AddSoldierButton.transform.GetChild(1).gameObject.SetActive(false);
        AddSoldierButton.interactable = false;
        AddingSoldier = true;
    }

    /// <summary>
    /// Charges 50, the amount Update requires to enable this button, and starts the 30-second army
    /// damage training handled in Update.
    /// </summary>
    void UpgradeArmy()
    {
        MoneyScript.DeductMoney(50);
        MoneyScript.SaveMoney();
        AudioComponent.PlayOneShot(SoundsComponent.CoinSound, 1.0f);
        UpgradingArmy = true;
        UpgradeArmyButton.transform.GetChild(2).GetComponent<Text>().text = "TRAINING ARMY";
        UpgradeArmyButton.transform.GetChild(0).gameObject.SetActive(false);
        UpgradeArmyButton.transform.GetChild(1).gameObject.SetActive(false);
        UpgradeArmyButton.interactable = false;
    }

}
