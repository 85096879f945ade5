using UnityEngine;

public class Tile : MonoBehaviour
{
    /////////////////////// TILE ////////////////////////

    public string build;                             // Tower kind built on the tile
    public int level;                                // Tower level built on the tile
    public bool buildable = true;                    // Can a tower be built here
}
