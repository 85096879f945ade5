/*
 * Runs the tower perk panel. InitPerks shows the perk sections suited to the selected tower and
 * sizes the scroll area. While the upgrade UI is open, Update keeps each perk button's label and
 * state in line with that tower's TowerPerks flags. The Add*Perk handlers spend gems from the
 * encrypted ES2 save to set those flags. The selected tower is the first child of the build
 * component's SelectedTile, looked up again on each use.
 */
using UnityEngine;
using UnityEngine.UI;
public class Perks : MonoBehaviour {
    private GameObject SelectedTower;
    [Header("Perk Sections")]
    public GameObject NoPerksSection;
    public GameObject LaserSection;
    public GameObject AirSection;
    public GameObject FreezeLaserSection;
    [Header("Buttons")]
    public GameObject AddLaserPerkButton;
    public GameObject AddAirPerkButton;
    public GameObject AddFreezeLaserPerkButton;
    [Header("Misc")]
    public GameObject ScrollContent;
    private void Update()
    {
        // Skipped entirely while the upgrade UI is hidden, so the buttons keep whatever state they
        // had.
        if (GetComponent<BuildModelUI>().UpgradeUI.activeSelf)
        {
            SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
            if (SelectedTower.GetComponent<TowerPerks>().Laser)
            {
                // An owned perk disables its button and shows PERK ADDED. This is written only
                // while the button is still interactable, so it is not rewritten every frame. A
                // missing perk re-enables its button every frame.
                if (AddLaserPerkButton.GetComponent<Button>().interactable)
                {
                    AddLaserPerkButton.GetComponent<Button>().interactable = false;
                    AddLaserPerkButton.transform.GetChild(1).GetComponent<Text>().text = "PERK ADDED";
                }
            }
            else
            {
                AddLaserPerkButton.GetComponent<Button>().interactable = true;
                AddLaserPerkButton.transform.GetChild(1).GetComponent<Text>().text = "ADD PERK";
            }
            if (SelectedTower.GetComponent<TowerPerks>().Air)
            {
                if (AddAirPerkButton.GetComponent<Button>().interactable)
                {
                    AddAirPerkButton.GetComponent<Button>().interactable = false;
                    AddAirPerkButton.transform.GetChild(1).GetComponent<Text>().text = "PERK ADDED";
                }
            }
            else
            {
                AddAirPerkButton.GetComponent<Button>().interactable = true;
                AddAirPerkButton.transform.GetChild(1).GetComponent<Text>().text = "ADD PERK";
            }
            if (SelectedTower.GetComponent<TowerPerks>().FreezeLaser)
            {
                if (AddFreezeLaserPerkButton.GetComponent<Button>().interactable)
                {
                    AddFreezeLaserPerkButton.GetComponent<Button>().interactable = false;
                    AddFreezeLaserPerkButton.transform.GetChild(1).GetComponent<Text>().text = "PERK ADDED";
                }
            }
            else
            {
                AddFreezeLaserPerkButton.GetComponent<Button>().interactable = true;
                AddFreezeLaserPerkButton.transform.GetChild(1).GetComponent<Text>().text = "ADD PERK";
            }
        }
    }

    /// <summary>
    /// Called before each layout so only the sections a tower type allows remain visible.
    /// </summary>
    public void HidePerksSections()
    {
        GetComponent<Perks>().NoPerksSection.SetActive(false);
            GetComponent<Perks>().LaserSection.SetActive(false);
        GetComponent<Perks>().AirSection.SetActive(false);
        GetComponent<Perks>().FreezeLaserSection.SetActive(false);
    }
    public void InitPerks()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        // Turret types offer all three perks with a 540-high content area. Laser offers only the
        // freeze-laser perk, and the other listed towers show the no-perks section, both at 430.
        // Any other name leaves the sections as they were.
        if (SelectedTower.GetComponent<TowerMain>().TowerName == "Turret" || SelectedTower.GetComponent<TowerMain>().TowerName=="Superturret")
        {
            HidePerksSections();
            GetComponent<Perks>().LaserSection.SetActive(true);
            GetComponent<Perks>().AirSection.SetActive(true);
            GetComponent<Perks>().FreezeLaserSection.SetActive(true);
            // sizeDelta keeps the current width and sets the content height, which decides how far
            // the list can scroll.
            ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector3(ScrollContent.GetComponent<RectTransform>().sizeDelta.x, 540);
        }
        if(SelectedTower.GetComponent<TowerMain>().TowerName=="Laser")
        {
            HidePerksSections();
            ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector3(ScrollContent.GetComponent<RectTransform>().sizeDelta.x, 430);
            GetComponent<Perks>().FreezeLaserSection.SetActive(true);
        }
        if (SelectedTower.GetComponent<TowerMain>().TowerName == "Freezer" || SelectedTower.GetComponent<TowerMain>().TowerName=="Missile" || SelectedTower.GetComponent<TowerMain>().TowerName == "Bubblegun" || SelectedTower.GetComponent<TowerMain>().TowerName == "Flamethrower")
        {
            HidePerksSections();
            ScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector3(ScrollContent.GetComponent<RectTransform>().sizeDelta.x, 430);
            GetComponent<Perks>().NoPerksSection.SetActive(true);
        }
    }
    public void UpdateGems()
    {
        // Refreshes the gem label straight from the save file, so it shows what the Add*Perk
        // handlers just wrote.
        GameObject TotalGemsText = GameObject.FindWithTag("TotalGems");
        TotalGemsText.GetComponent<Text>().text = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD").ToString();
    }
    public void AddLaserPerk()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        // Every perk costs 5 gems, read fresh from the save; for example, 12 gems saves back 7.
        // With 4 gems, the IAP object's third child opens with a zoom-in instead and nothing else
        // changes.
        int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
        if (TotalGems < 5)
        {
            GameObject IAP = GameObject.FindWithTag("IAP");
            IAP.transform.GetChild(2).transform.gameObject.SetActive(true);
            IAP.transform.GetChild(2).GetComponent<UIAnimations>().ZoomIn();
        }
        else
        {
            ES2.Save(TotalGems - 5, "gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
            UpdateGems();
            // The flag is set for every tower, but the laser is activated only on towers that
            // carry a turret component.
            SelectedTower.GetComponent<TowerPerks>().Laser = true;
            if (SelectedTower.GetComponent<turret>())
            {
                SelectedTower.GetComponent<turret>().ActivateLaser();
            }
        }
    }
    public void AddAirPerk()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
        if (TotalGems < 5)
        {
            GameObject IAP = GameObject.FindWithTag("IAP");
            IAP.transform.GetChild(2).transform.gameObject.SetActive(true);
            IAP.transform.GetChild(2).GetComponent<UIAnimations>().ZoomIn();
        }
        else
        {
            ES2.Save(TotalGems - 5, "gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
            UpdateGems();
            // The air perk only sets the flag; no component is told about it here.
            SelectedTower.GetComponent<TowerPerks>().Air = true;
        }
    }
    public void AddFreezeLaserPerk()
    {
        SelectedTower = GetComponent<build>().SelectedTile.transform.GetChild(0).gameObject;
        // Same 5-gem check as the laser perk; a shortfall opens the purchase panel instead.
        int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
        if (TotalGems < 5)
        {
            GameObject IAP = GameObject.FindWithTag("IAP");
            IAP.transform.GetChild(2).transform.gameObject.SetActive(true);
            IAP.transform.GetChild(2).GetComponent<UIAnimations>().ZoomIn();
        }
        else
        {
            ES2.Save(TotalGems - 5, "gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
            UpdateGems();
            // Turret and Laser towers each get their freeze laser activated; any other tower keeps
            // just the flag.
            SelectedTower.GetComponent<TowerPerks>().FreezeLaser= true;
            if (SelectedTower.GetComponent<turret>())
            {
                SelectedTower.GetComponent<turret>().ActivateFreezeLaser();
            }
            if (SelectedTower.GetComponent<Laser>())
            {
                SelectedTower.GetComponent<Laser>().ActivateFreezeLaser();
            }
        }
    }
}
