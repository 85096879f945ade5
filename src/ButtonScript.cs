/*
 * Opens panels under the object tagged IAP by child index: child 0 for buying gems and child 1 for
 * gem conversion. The conversion panel also shows the remaining conversion count from PlayerPrefs,
 * which is 0 when the key is unset.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonScript : MonoBehaviour {


    void Start ()
    {

    }

    public void OpenGemsIAP()
    {
        GameObject IAP = GameObject.FindWithTag("IAP");
        IAP.transform.GetChild(0).transform.gameObject.SetActive(true);
        IAP.transform.GetChild(0).GetComponent<UIAnimations>().ZoomIn();
    }
    public void OpenGemsConversion()
    {
        GameObject IAP = GameObject.FindWithTag("IAP");
        int GemConversions = PlayerPrefs.GetInt("GemConversion");
        IAP.transform.GetChild(1).transform.gameObject.SetActive(true);
        IAP.transform.GetChild(1).GetComponent<UIAnimations>().ZoomIn();

        GameObject ConversionAmount = GameObject.FindWithTag("ConversionLimit");
        ConversionAmount.GetComponent<Text>().text = "CONVERSIONS REMAINING: " + GemConversions.ToString();

    }

}
