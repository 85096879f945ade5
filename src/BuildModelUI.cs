/*
 * Drives the panel for a built tower selected on a tile; the tower is always the tile's first
 * child. BuiltSelectUI opens the panel and records the tower's level. ShowUpgradeUI fills the
 * texts, then resets and animates the stat sliders. Update then keeps the upgrade button in line
 * with the upgrading state and money each frame, and redraws everything when the level differs
 * from the recorded one. Instant upgrades spend gems from an encrypted ES2 save, and RotateTower
 * turns the model being placed in quarter steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildModelUI : MonoBehaviour {

    public GameObject RotateTowerButton;
    public GameObject BuiltSelect;

    public GameObject UpgradeUI;
    public GameObject UpgradeSprite;

    public GameObject UpgradeButton;
    public GameObject InstantUpgradeButton;

    public Text UpgradeTime;
    public Text UpgradePrice;
    public Text UpgradeLevel;

    public Text RefundAmount;

    // Upgrade sliders
    public Slider DamageCurrentValue;
    public Slider DamageUpgradeValue;
    public Slider FirerateCurrentValue;
    public Slider FirerateUpgradeValue;
    public Slider RangeCurrentValue;
    public Slider RangeUpgradeValue;

    public Text DamageNumericalValue;
    public Text FireRateNumericalValue;

    // Components
    build BuildComponent;
    
    GameObject SelectedTower;

    /// <summary>
    /// Level last shown by the panel. Update compares it with the live level to know when to
    /// redraw.
    /// </summary>
    int OriginalTowerLevel;
    int CurrentTowerLevel;

    public Money MoneyScript;

    // Use this for initialization
    void Start () {
        RotateTowerButton.GetComponent<Button>().onClick.AddListener(RotateTower);
        BuildComponent = GetComponent<build>();

    }

    // Update is called once per frame
    void Update () {
		// Every lookup below goes through the build component's SelectedTile, so a tile with a
		// tower as child 0 must be selected while the panel is open.
		if (GetComponent<BuildModelUI>().UpgradeUI.activeSelf == true)
        {
            SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
            GameObject NextUpgrade = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject.GetComponent<TowerUpgrade>().NextUpgrade;

            int CurrentMoney = MoneyScript.CurrentMoney();

            CurrentTowerLevel = GetComponent<build>().SelectedTile.transform.GetChild(0).GetComponent<TowerMain>().level;
            // At max level none of these branches runs, so the MAX LEVEL state set further down
            // stays in place.
            if (CurrentTowerLevel != SelectedTower.GetComponent<TowerStats>().MaxLevel)
            {
                // Upgrading wins over money: the normal button is hidden and the instant one
                // offered, whatever the current gold.
                if (SelectedTower.GetComponent<TowerUpgrade>().upgrading == true)
                {
                    UpgradeButton.GetComponent<Button>().interactable = false;
                    UpgradeButton.transform.GetChild(0).GetComponent<Text>().text = "UPGRADING";
                    UpgradeButton.SetActive(false);
                    InstantUpgradeButton.SetActive(true);
                }
                else if (CurrentMoney >= SelectedTower.GetComponent<TowerUpgrade>().NextUpgrade.GetComponent<TowerMain>().cost)
                {
                    UpgradeButton.SetActive(true);
                    InstantUpgradeButton.SetActive(false);
                    UpgradeButton.GetComponent<Button>().interactable = true;
                    UpgradeButton.transform.GetChild(0).GetComponent<Text>().text = "UPGRADE";
                }
                else
                {
                    UpgradeButton.SetActive(true);
                    InstantUpgradeButton.SetActive(false);
                    UpgradeButton.GetComponent<Button>().interactable = false;
                    UpgradeButton.transform.GetChild(0).GetComponent<Text>().text = "NO GOLD";
                }
            }

            // Runs once per level change rather than every frame, so the texts, sprite and slider
            // animation restart only when the tower's level has changed.
            if (CurrentTowerLevel != OriginalTowerLevel)
            {

                OriginalTowerLevel = CurrentTowerLevel;

                UpgradeSprite.GetComponent<Image>().sprite = SelectedTower.GetComponent<TowerStats>().TowerImage;

                RefundAmount.text = "" + SelectedTower.GetComponent<TowerMain>().RefundAmount + "";
                UpgradeTime.text = "" + SelectedTower.GetComponent<TowerUpgrade>().UpgradeTimer.ToString() + "s";
                UpgradePrice.text = "" + NextUpgrade.GetComponent<TowerMain>().cost + "";
                UpgradeLevel.text = "UPGRADE TO LEVEL " + NextUpgrade.GetComponent<TowerMain>().level.ToString() + "?";

                // At max level the button is disabled and its children 1 and 2 are hidden.
                // ShowUpgradeUI turns those children on again for the next tower.
                if (SelectedTower.GetComponent<TowerMain>().level == SelectedTower.GetComponent<TowerStats>().MaxLevel)
                {
                    InstantUpgradeButton.SetActive(false);
                    UpgradeButton.SetActive(true);
                    UpgradeButton.GetComponent<Button>().interactable = false;
                    UpgradeButton.transform.GetChild(0).GetComponent<Text>().text = "MAX LEVEL";
                    UpgradeButton.transform.GetChild(1).gameObject.SetActive(false);
                    UpgradeButton.transform.GetChild(2).gameObject.SetActive(false);
                    UpgradeTime.text = "0s";
                    UpgradeLevel.text = "NO MORE UPGRADES YET";
                }

                SetNumericalData();

                StartCoroutine(SetUpgradeSliders());
            }
        }
	}
    /// <summary>
    /// Cycles the placement model's Y angle through 0, 90, 180 and 270: 90 becomes 180, while 270
    /// wraps to 0 instead of 360. The range indicator gets the same rotation so the two stay
    /// aligned.
    /// </summary>
    void RotateTower()
    {

        float TowerRotation;
		if (BuildComponent.CurrentBuildModel.transform.localEulerAngles.y != 270) { 
			 TowerRotation = BuildComponent.CurrentBuildModel.transform.localEulerAngles.y + 90;
		} else {
		 TowerRotation = 0f;
		}
        BuildComponent.CurrentBuildModel.transform.localRotation = Quaternion.Euler(BuildComponent.CurrentBuildModel.transform.rotation.x, TowerRotation, BuildComponent.CurrentBuildModel.transform.rotation.z);
        BuildComponent.BuildRange.transform.localRotation = Quaternion.Euler(BuildComponent.CurrentBuildModel.transform.rotation.x, TowerRotation, BuildComponent.CurrentBuildModel.transform.rotation.z);
    }

    /// <summary>
    /// Called when the panel opens for a tower. It fills in what Update otherwise refreshes only
    /// after a level change, and starts the sliders from zero.
    /// </summary>
    public void ShowUpgradeUI()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        UpgradeButton.transform.GetChild(1).gameObject.SetActive(true);
        UpgradeButton.transform.GetChild(2).gameObject.SetActive(true);
        UpgradeTime.text = "" + SelectedTower.GetComponent<TowerUpgrade>().UpgradeTimer.ToString() + "s";
        RefundAmount.text = "" + SelectedTower.GetComponent<TowerMain>().RefundAmount + "";

        GameObject NextUpgrade = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject.GetComponent<TowerUpgrade>().NextUpgrade;

        UpgradePrice.text = "" + NextUpgrade.GetComponent<TowerMain>().cost + "";
        UpgradeLevel.text = "UPGRADE TO LEVEL " + NextUpgrade.GetComponent<TowerMain>().level.ToString() + "?";
        UpgradeSprite.GetComponent<Image>().sprite = SelectedTower.GetComponent<TowerStats>().TowerImage;

        if (SelectedTower.GetComponent<TowerMain>().level == SelectedTower.GetComponent<TowerStats>().MaxLevel)
        {
            InstantUpgradeButton.SetActive(false);
            UpgradeButton.SetActive(true);
            UpgradeButton.GetComponent<Button>().interactable = false;
            UpgradeButton.transform.GetChild(0).GetComponent<Text>().text = "MAX LEVEL";
            UpgradeButton.transform.GetChild(1).gameObject.SetActive(false);
            UpgradeButton.transform.GetChild(2).gameObject.SetActive(false);
            UpgradeTime.text = "0s";
            UpgradeLevel.text = "NO MORE UPGRADES YET";
        }

        GetComponent<Perks>().InitPerks();

        // Zeroing first makes SetUpgradeSliders grow every bar from empty instead of from the
        // previous tower's values.
        DamageCurrentValue.value = 0f;
        FirerateCurrentValue.value = 0f;
        RangeCurrentValue.value = 0f;
        DamageUpgradeValue.value = 0f;
        FirerateUpgradeValue.value = 0f;
        RangeUpgradeValue.value = 0f;
        SetNumericalData();

        StartCoroutine(SetUpgradeSliders());
    }
    /// <summary>
    /// Each weapon type is checked in its own if, so a tower with several weapon components shows
    /// the values of the last match in this order. Continuous weapons show damage per second and a
    /// fire delay of 0, and a Freezer shows 0 for both.
    /// </summary>
    public void SetNumericalData()
    {
        if (SelectedTower.GetComponent<turret>())
        {
            // The Superturret's shown damage is doubled: a turret damage of 5 appears as (10).
            if (SelectedTower.GetComponent<TowerMain>().TowerName == "Superturret")
            {
                double Damage = SelectedTower.GetComponent<turret>().damage * 2;
                DamageNumericalValue.text = "(" + Damage.ToString() + ")";
            }
            else
            {
                DamageNumericalValue.text = "(" + SelectedTower.GetComponent<turret>().damage.ToString() + ")";
            }
            FireRateNumericalValue.text = "(" + SelectedTower.GetComponent<turret>().FireDelay.ToString() + "s)";
        }
        if (SelectedTower.GetComponent<Laser>())
        {
            DamageNumericalValue.text = "(" + SelectedTower.GetComponent<Laser>().LaserDamage.ToString() + " per second)";
            FireRateNumericalValue.text = "(0)";
        }
        if (SelectedTower.GetComponent<Bubblegun>())
        {
			DamageNumericalValue.text = "(" + SelectedTower.GetComponent<Bubblegun>().Damage.ToString() + " per second)";
            FireRateNumericalValue.text = "(0)";
            

        }
        if (SelectedTower.GetComponent<Missile>())
        {
            DamageNumericalValue.text = "(" + SelectedTower.GetComponent<Missile>().damage.ToString() + ")";
            FireRateNumericalValue.text = "(" + SelectedTower.GetComponent<Missile>().FireDelay.ToString() + "s)";
        }
		if (SelectedTower.GetComponent<FlameThrower>())
		{
			DamageNumericalValue.text = "(" + SelectedTower.GetComponent<FlameThrower>().Damage.ToString() + " per second)";
			FireRateNumericalValue.text = "(0)";
		}
		if (SelectedTower.GetComponent<Freezer>())
		{
		    DamageNumericalValue.text = "(0)";
			FireRateNumericalValue.text = "(0)";
		}
	}

    /// <summary>
    /// Refreshes the text tagged TotalGems from the encrypted gem save, so it must run after any
    /// change to that save.
    /// </summary>
    public void UpdateGems()
    {
        GameObject TotalGemsText = GameObject.FindWithTag("TotalGems");
        TotalGemsText.GetComponent<Text>().text = ES2.Load<int>("gemsdata.es?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER").ToString();
    }

    /// <summary>
    /// With too few gems, the third child of the IAP object opens as a prompt. Otherwise the cost
    /// is taken from the saved gems, the display is updated and the tower's upgrade timer is set to
    /// 0.
    /// </summary>
    public void InstantUpgrade()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        int CurrentGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
        if (CurrentGems < SelectedTower.GetComponent<TowerUpgrade>().InstantUpgradeCost)
        {
            GameObject IAP = GameObject.FindWithTag("IAP");
            IAP.transform.GetChild(2).transform.gameObject.SetActive(true);
            IAP.transform.GetChild(2).GetComponent<UIAnimations>().ZoomIn();
        }
        else
        {
            // For example, 50 gems and a cost of 20 save 30. A cost equal to the balance is
            // allowed and leaves 0.
            ES2.Save(CurrentGems - SelectedTower.GetComponent<TowerUpgrade>().InstantUpgradeCost, "gemsdata.es?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
			UpdateGems();
			GetComponent<build>().SelectedTile.transform.GetChild(0).GetComponent<TowerUpgrade>().UpgradeTimer = 0;
        }
    }

    /// <summary>
    /// Coroutine for selecting a built tower. It records the tower's level for Update, places the
    /// panel 30 pixels above the tile's screen position and scales it up from nothing.
    /// </summary>
    public IEnumerator BuiltSelectUI()
    {
		OriginalTowerLevel = GetComponent<build>().SelectedTile.transform.GetChild(0).GetComponent<TowerMain>().level;
        BuiltSelect.SetActive(true);
        Vector3 FirstTurretPosition = Camera.main.WorldToScreenPoint(GetComponent<build>().SelectedTile.transform.position);
        BuiltSelect.transform.position = new Vector3(FirstTurretPosition.x, FirstTurretPosition.y + 30f, FirstTurretPosition.z);

        float speed = 0.20f;

        float t = 0;
        // The loop runs 0.1 s past the 0.2 s scale time. Mathf.Lerp clamps t / speed at 1, so the
        // last frames hold the full size of 1.
        while (speed+0.1f > t)
        {
            BuiltSelect.GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(0f, 1f, t / speed), Mathf.Lerp(0f, 1f, t / speed), Mathf.Lerp(0f, 1f, t / speed));
			t += Time.deltaTime;
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Eases the six sliders toward the stats of the selected tower and of its next upgrade over
    /// about 1.5 seconds. The next-upgrade bars are left as they are when there is no next upgrade.
    /// </summary>
    public IEnumerator SetUpgradeSliders()
    {
        // A local reference to the tower, so a change of selection while the coroutine runs
        // doesn't redirect it.
        GameObject SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        float speed = 1.4f;

        float t = 0;
        // Each frame moves a slider by the fraction t / speed of the remaining gap, so it closes
        // slowly at first and lands on the target once t reaches 1.4. The loop also ends if the
        // tower object is destroyed, which Unity's object check reports as false.
        while (speed + 0.1f > t && SelectedTower)
        {
            DamageCurrentValue.value = Mathf.Lerp(DamageCurrentValue.value, SelectedTower.GetComponent<TowerStats>().Damage, t / speed);
            FirerateCurrentValue.value = Mathf.Lerp(FirerateCurrentValue.value, SelectedTower.GetComponent<TowerStats>().FireRate, t / speed);
            RangeCurrentValue.value = Mathf.Lerp(RangeCurrentValue.value, SelectedTower.GetComponent<TowerStats>().Range, t / speed);

            if (SelectedTower.GetComponent<TowerUpgrade>().NextUpgrade)
            {

                GameObject NextTower = SelectedTower.GetComponent<TowerUpgrade>().NextUpgrade;
                DamageUpgradeValue.value = Mathf.Lerp(DamageUpgradeValue.value, NextTower.GetComponent<TowerStats>().Damage, t / speed);
                FirerateUpgradeValue.value = Mathf.Lerp(FirerateUpgradeValue.value, NextTower.GetComponent<TowerStats>().FireRate, t / speed);
                RangeUpgradeValue.value = Mathf.Lerp(RangeUpgradeValue.value, NextTower.GetComponent<TowerStats>().Range, t / speed);
            }

         

            t += Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// Hides both the selection panel and the upgrade panel at once.
    /// </summary>
    public IEnumerator HideBuiltSelectUI()
    {
        BuiltSelect.SetActive(false);
        UpgradeUI.SetActive(false);
        yield return null;
    }

}
