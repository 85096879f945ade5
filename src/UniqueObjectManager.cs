using System.Collections.Generic;
using UnityEngine;

public static class UniqueObjectManager
{
    // Towers built in this game, written by UniqueSaveManager.Save
    public static List<GameObject> CreatedObjects = new List<GameObject>();
}
