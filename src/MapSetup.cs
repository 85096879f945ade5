using UnityEngine;
using Vectrosity;
using System.Security.Cryptography;

public class MapSetup : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Each BuildTile grows by 0.01 on X and Z and shrinks by 0.01 on Y, once per scene start.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("BuildTile");
        foreach (GameObject enemy in enemies)
        {
            enemy.transform.localScale = new Vector3(enemy.transform.localScale.x + 0.01f, enemy.transform.localScale.y - 0.01f, enemy.transform.localScale.z + 0.01f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

}
