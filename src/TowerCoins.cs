/*
 * Lets a tower accumulate coins and shows them on a collect button. Clicking the button adds
 * CoinsEarned to the ES2-saved coin total, zeroes the counter, asks the scene's UniqueSaveManager
 * to save, and plays a shrink-and-rise animation before hiding the button. ShowCoinsCollect brings
 * the button back by growing it from zero, and CoinBounce spins it.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class TowerCoins : MonoBehaviour
{
    public int CoinsEarned;
    public GameObject CoinsCollect;
    Text CoinsCollectText;

    void Start()
    {
        // The count label must be the button's second child.
        CoinsCollectText = CoinsCollect.transform.GetChild(1).GetComponent<Text>();

        CoinsCollect.GetComponent<Button>().onClick.AddListener(CollectCoins);
        CoinsCollectText.text = CoinsEarned.ToString();
    }

    void CollectCoins()
    {
        // Reads the stored total, adds this tower's coins and writes it back under the same
        // encrypted key. This step is what makes the coins persist.
        int CurrentCoins = ES2.Load<int>("coinsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
        CurrentCoins += CoinsEarned;

        ES2.Save(CurrentCoins, "coinsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");

        CoinsCollectText.text = "0"; CoinsEarned = 0;

        GameObject.FindWithTag("SaveManager").GetComponent<UniqueSaveManager>().Save();
        StartCoroutine(HideCoinsCollect());

        

    }

    IEnumerator HideCoinsCollect()
    {

        // Needs a GameObject tagged CoinCollectParticle in the scene. The particle child is
        // switched off and on to restart it at the button.
        GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.CoinSound);
        GameObject CoinCollectParticle = GameObject.FindWithTag("CoinCollectParticle");
        CoinCollectParticle.transform.GetChild(0).gameObject.SetActive(false);
        CoinCollectParticle.transform.GetChild(0).gameObject.SetActive(true);
        CoinCollectParticle.transform.position = CoinsCollect.transform.position;
        float speed = .5f; float t = 0f;
        // Mathf.Lerp clamps t / speed to 1, so after 0.5 s the scale is exactly 0 and the loop
        // ends. For example, at t = 0.25 the scale is 0.5 and the y position is 1.27.
        while (CoinsCollect.transform.localScale.x != 0)
        {
            Vector3 moneylocalscale = GetComponent<TowerMain>().GlobalScriptComponent.TotalMoneyUI.transform.localScale;

            // The money UI grows from 1 to 1.5 over the first 0.2 s. The exact-equality test holds
            // once clamping reaches 1.5, and the UI is then eased back toward 1 by t / 0.4.
            GetComponent<TowerMain>().GlobalScriptComponent.TotalMoneyUI.transform.localScale = new Vector3(Mathf.Lerp(1f, 1.5f, t/.2f),
                                                                                                            Mathf.Lerp(1f, 1.5f, t / .2f),
                                                                                                            Mathf.Lerp(1f, 1.5f, t / .2f));

            //if money ui is at max
            if(GetComponent<TowerMain>().GlobalScriptComponent.TotalMoneyUI.transform.localScale == new Vector3(1.5f, 1.5f, 1.5f))
            {
                GetComponent<TowerMain>().GlobalScriptComponent.TotalMoneyUI.transform.localScale = new Vector3(Mathf.Lerp(moneylocalscale.x, 1f, t / .4f),
                                                                                                            Mathf.Lerp(moneylocalscale.x, 1f, t / .4f),
                                                                                                            Mathf.Lerp(moneylocalscale.x, 1f, t / .4f));
            }

            //Coin moving/disappearing
            CoinsCollect.transform.localScale = new Vector3(Mathf.Lerp(1f, 0f, t / speed),
                                                            Mathf.Lerp(1f, 0f, t / speed),
                                                            Mathf.Lerp(1f, 0f, t / speed));

            CoinsCollect.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, Mathf.Lerp(.54f, 2f, t / speed), 0);

            t += Time.deltaTime;
            yield return null;
        }

        // The button is hidden only after the animation. CoinsEarned was already zeroed, so a
        // click during the animation adds nothing.
        CoinsCollect.SetActive(false);
    }

    public void ShowCoinsCollectFunction()
    {
        StartCoroutine(ShowCoinsCollect());
    }

    public IEnumerator ShowCoinsCollect()
    {
        float speed = .3f; float t = 0f;

        CoinsCollect.SetActive(true);
        CoinsCollect.transform.localScale = new Vector3(0, 0, 0);

        // Ends after 0.3 s, when the clamped Lerp lands exactly on scale (1, 1, 1). The check and
        // yield that follow only end the coroutine.
        while (CoinsCollect.transform.localScale != new Vector3(1, 1, 1))
        {
            CoinsCollect.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, Mathf.Lerp(0, .54f, t / speed), 0);
            CoinsCollect.transform.localScale = new Vector3(Mathf.Lerp(0, 1, t / speed),
                                                            Mathf.Lerp(0, 1, t / speed),
                                                            Mathf.Lerp(0, 1, t / speed));

            t += Time.deltaTime;
            yield return null;
        }

        if (CoinsCollect.transform.localScale == new Vector3(1, 1, 1))
        {
            yield break;
        }

        yield return null;
    }

    public IEnumerator CoinBounce()
    {
        GameObject CoinObject = CoinsCollect.gameObject.transform.GetChild(0).gameObject;

        float speed = .5f; float t = 0f;

        // Spins for 0.6 s. The y angle eases from the coin child's local y angle toward 720
        // degrees and clamps at 720 once t reaches 0.5.
        while (0.6f > t)
        {
            CoinsCollect.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.Lerp(CoinObject.transform.localEulerAngles.y, 720, t / speed), 0));
            t += Time.deltaTime;
            yield return null;
        }
    }

}
