/*
 * Once at scene start, widens every object tagged BuildTile by 0.01 on x and z and lowers its y
 * scale by 0.01; Update does nothing.
 */
using UnityEngine;
using Vectrosity;
using System.Security.Cryptography;

public class MapSetup : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("BuildTile");
        foreach (GameObject tile in tiles)
        {
            tile.transform.localScale = new Vector3(tile.transform.localScale.x + 0.01f, tile.transform.localScale.y - 0.01f, tile.transform.localScale.z + 0.01f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

}
