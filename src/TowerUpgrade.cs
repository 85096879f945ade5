using UnityEngine;
using UnityEngine.UI;

public class TowerUpgrade : MonoBehaviour
{

    //////////////// UPGRADING TIMER/////////////

    public float UpgradeTimer;                       // Upgrade timer target
    private float UpgradeTime;                       // Upgrade time
    public GameObject UpgradeBar;                    // Upgrade timer bar
    public GameObject NextUpgrade;                   // Next upgrade game object      
    public bool upgrading;                           // Upgrading check
    public string UpgradeInfo;                       // Tower upgrade info
    public int InstantUpgradeCost;                   // Instant upgrade cost

    private UniqueSaveManager SaveManager;            // Save manager                    

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        if (UpgradeBar)
        {
            UpgradeBar.GetComponent<Slider>().maxValue = UpgradeTimer;
            UpgradeBar.GetComponent<Slider>().value = 0;
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        //Update the upgrade bar
        if (upgrading == true)
        {
            UpgradeBar.SetActive(true);
            UpgradeTime += Time.deltaTime / Time.timeScale;
            UpgradeBar.GetComponent<Slider>().value += Time.deltaTime / Time.timeScale;

            //Check if upgrade has been completed
            if (UpgradeTime > UpgradeTimer)
            {
                UpgradeComplete();
            }
        }
    }

    /// <summary>
    /// Upgrade complete.
    /// </summary>
    private void UpgradeComplete()
    {
        //Play upgrade sound
        GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.UpgradeSound);

        //Show upgrade complete message
        if (GetComponent<TowerMain>().TowerName == "Turret")
        {
            GetComponent<TowerMain>().GlobalScriptComponent.NotificationsComponent.AddNotification("Your Turret has completed it's upgrade!", "turret");
        }
        if (GetComponent<TowerMain>().TowerName == "Laser")
        {
            GetComponent<TowerMain>().GlobalScriptComponent.NotificationsComponent.AddNotification("Your Laser has completed it's upgrade!", "laser");
        }
        if (GetComponent<TowerMain>().TowerName == "Freezer")
        {
            GetComponent<TowerMain>().GlobalScriptComponent.NotificationsComponent.AddNotification("Your Freezer has completed it's upgrade!", "freezer");
        }
        if (GetComponent<TowerMain>().TowerName == "Missile")
        {
            GetComponent<TowerMain>().GlobalScriptComponent.NotificationsComponent.AddNotification("Your Missile has completed it's upgrade!", "missile");
        }
        if (GetComponent<TowerMain>().TowerName == "Superturret")
        {
            GetComponent<TowerMain>().GlobalScriptComponent.NotificationsComponent.AddNotification("Your Super Turret has completed it's upgrade!", "superturret");
        }

        //Upgrade is complete - Do particles
        GameObject BuildParticles = GameObject.FindWithTag("BuildParticles");
        BuildParticles.transform.position = transform.parent.transform.position;
        BuildParticles.SetActive(false);
        BuildParticles.SetActive(true);

        //Spawn in new tower
        GameObject NewTower = Instantiate(NextUpgrade, transform.position, transform.rotation);
        NewTower.transform.parent = transform.parent;

        // Add object to created ists, to allow persitance after loading levels
        UniqueObjectManager.CreatedObjects.Add(NewTower);


        //Disable
        if (GetComponent<TowerMain>().GlobalScriptComponent.WavePaused == true)
        {
            NewTower.GetComponent<TowerMain>().DisableTower();
        }

        //Copy any already earned collected amounts to new tower
        if (GetComponent<TowerCoins>())
        {
            if (GetComponent<TowerCoins>().CoinsEarned != 0)
            {
                NewTower.GetComponent<TowerCoins>().CoinsEarned = GetComponent<TowerCoins>().CoinsEarned;
                NewTower.GetComponent<TowerCoins>().CoinsCollect.SetActive(true);
            }
        }

        //Copy any perks
        if (GetComponent<TowerPerks>())
        {
            //Get perk component
            TowerPerks PerkComponent = GetComponent<TowerPerks>();

            //Check which perks are active then transfer them to new tower
            if (PerkComponent.Laser == true) { NewTower.GetComponent<TowerPerks>().Laser = true; }
            if (PerkComponent.Air == true) { NewTower.GetComponent<TowerPerks>().Air = true; }
            if (PerkComponent.FreezeLaser == true) { NewTower.GetComponent<TowerPerks>().FreezeLaser = true; }
        }

        //Start deleting tower
        StartCoroutine(GetComponent<TowerMain>().Remove());
    }
}
