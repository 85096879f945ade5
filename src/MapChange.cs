using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using Vectrosity;

/// <summary>
/// Switches islands: it shows the loader, wipes saved progress, stores the new map, fades the menu,
/// moves the camera and loads "Main".
/// </summary>
public class MapChange : MonoBehaviour
{
    GameObject LoadingScreen;
    public GameObject MapSelectUI;

    // Use this for initialization
    void Start()
    {
        LoadingScreen = GameObject.FindWithTag("Loading");
    }

    private void ShowLoader()
    {
        LoadingScreen.transform.GetChild(0).gameObject.SetActive(true);
        LoadingScreen.transform.GetChild(0).GetComponent<UIAnimations>().ZoomInSlow();
        LoadingScreen.GetComponent<preloader>().LoadingBar();
    }

    private void ResetData()
    {
        // Coins are reset to 250, and gamedata.es and enemy.es are removed.
        ES2.Save(1000, "gamedata.es?tag=treehealth&encrypt=true&password=SAVE_PASSWORD");
        ES2.Save(250, "coinsdata.es?encrypt=true&password=SAVE_PASSWORD");
        ES2.Delete("gamedata.es");
        ES2.Delete("enemy.es");

        GameObject[] towersReset = GameObject.FindGameObjectsWithTag("Tower");
        foreach (GameObject towerReset in towersReset)
        {
            // Towers must leave CreatedObjects before Save below, or they would be written back
            // into the save.
            UniqueObjectManager.CreatedObjects.Remove(towerReset);
        }

        GameObject.FindGameObjectWithTag("SaveManager").GetComponent<UniqueSaveManager>().Save();
    }

    public void LoadMeadowIsland()
    {
        ShowLoader();
        ResetData();
        PlayerPrefs.SetString("map", "meadow_island");
        // Untagging means later searches for this map tag no longer find the current object.
        if (GameObject.FindWithTag("MeadowIslandMap")) GameObject.FindWithTag("MeadowIslandMap").tag = "Untagged";
        StartCoroutine(ChangeMap("meadow_island"));
    }

    public void LoadCandyIsland()
    {
        ShowLoader();
        ResetData();
        PlayerPrefs.SetString("map", "candy_island");
        if (GameObject.FindWithTag("CandyIslandMap")) GameObject.FindWithTag("CandyIslandMap").tag = "Untagged";
        StartCoroutine(ChangeMap("candy_island"));
    }

    public void LoadMiniIsland()
    {
        ShowLoader();
        ResetData();
        PlayerPrefs.SetString("map", "mini_island");
        if (GameObject.FindWithTag("MiniIslandMap")) GameObject.FindWithTag("MiniIslandMap").tag = "Untagged";
        StartCoroutine(ChangeMap("mini_island"));
    }

    IEnumerator ChangeMap(string MapName)
    {
        // This counter goes up on every island change.
        int PremiumDeathCount = PlayerPrefs.GetInt("PremiumDeathCount");
        PlayerPrefs.SetInt("PremiumDeathCount", PremiumDeathCount + 1);

        
        float speed = 0.2f;
        float t = 0.0f;
        // t / speed reaches 1 at 0.2 s. Lerp clamps there, so alpha is then exactly 0 and the
        // equality check below succeeds. t is stepped before the fade, so a frame that leaves t
        // under 0.3 but short of 0.2 is followed by another, however long the frames.
        while (t < 0.3f)
        {
            t += Time.deltaTime;
            GetComponent<UIScript>().MenuUI.GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(1f, 3f, t / speed), Mathf.Lerp(1f, 3f, t / speed), Mathf.Lerp(1f, 3f, t / speed));
            GetComponent<UIScript>().MenuUI.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, t / speed);
            if (GetComponent<UIScript>().MenuUI.GetComponent<CanvasGroup>().alpha == 0)
            {
                StartCoroutine(MapTransition());
                yield break;
            }
            yield return null;
        }
        yield return null;
    }

    IEnumerator MapTransition()
    {
        float speed = 1f;
        float t = 0.0f;
        bool complete = false;
        // The camera moves from z -20 to 10 with smoothing over 1 s. t is stepped before the move,
        // so the last frame, at 1.1 s or past it, puts it at exactly 10, complete is set and the
        // scene load is reached.
        while (t < 1.1f)
        {
            t += Time.deltaTime;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Mathf.Lerp(-20, 10, Mathf.SmoothStep(0, 1, t / speed)));
            if (Camera.main.transform.position.z == 10) complete = true;
            yield return null;
        }
        if (complete)
        {
            // "Main" must be in the build's scene list for this load to work.
            SceneManager.LoadSceneAsync("Main");
            complete = false;
            yield break;
        }
    }
}
