using UnityEngine;
using Vectrosity;

public class TowerMain : MonoBehaviour
{

    public GlobalScript GlobalScriptComponent;       // Global script component
    public GameObject GlobalScript;                  // Global script game object           
    public string TowerName;                         // Tower name
    public int cost;                                 // Tower cost
    public int RefundAmount;                         // Tower refund amount
    public int range;                                // Tower range
    public int level;                                // Tower level
    public bool active;                              // Tower active

    /// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        //Get global perks
        GlobalScript = GameObject.FindWithTag("GlobalScript");
        GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
    }

    /// <summary>
    /// Remove Tower.
    /// </summary>
    public System.Collections.IEnumerator Remove()
    {
        //Stop the weapon before its lines go
        DisableTower();

        //Destroy line
        if (TowerName == "Laser")
        {
            VectorLine.Destroy(ref (GetComponent<Laser>().Line));
        }

        //Destroy the shoot line
        if (GetComponent<turret>())
        {
            VectorLine.Destroy(ref (GetComponent<turret>().Line));
            VectorLine.Destroy(ref (GetComponent<turret>().FreezeLine));
        }

        //Destroy the tower
        Destroy(gameObject);

        // Remove object from created ists, to prevent missing references
        UniqueObjectManager.CreatedObjects.Remove(gameObject);

        //Save the game
        GameObject.FindWithTag("SaveManager").GetComponent<UniqueSaveManager>().Save();
        yield return null;
    }

    /// <summary>
    /// Disable the specified tower.
    /// </summary>
    public void DisableTower()
    {
        if (GetComponent<turret>())
        {
            GetComponent<turret>().active = false;
        }
        if (GetComponent<Laser>())
        {
            GetComponent<Laser>().active = false;
        }
        if (GetComponent<Missile>())
        {
            GetComponent<Missile>().active = false;
        }
        if (GetComponent<FlameThrower>())
        {
            GetComponent<FlameThrower>().active = false;
        }
        if (GetComponent<Bubblegun>())
        {
            GetComponent<Bubblegun>().active = false;
        }
    }

    /// <summary>
    /// Enable the specified tower.
    /// </summary>
    public void EnableTower()
    {
        if (GetComponent<turret>())
        {
            GetComponent<turret>().active = true;
            GetComponent<turret>().RunTowerFunction();
        }
        if (GetComponent<Laser>())
        {
            GetComponent<Laser>().active = true;
        }
        if (GetComponent<Missile>())
        {
            GetComponent<Missile>().active = true;
        }
        if (GetComponent<FlameThrower>())
        {
            GetComponent<FlameThrower>().active = true;
        }
        if (GetComponent<Bubblegun>())
        {
            GetComponent<Bubblegun>().active = true;
        }
    }
}
