using UnityEngine;

public class TowerPerks : MonoBehaviour
{
    ///////////////// TOWER PERKS ////////////////

    public bool Laser;                             // Laser tower perk
    public bool Air;                               // Air tower perk
    public bool FreezeLaser;                       // FreezeLaser tower perk

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {

    }
}
