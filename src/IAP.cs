using UnityEngine;
using UnityEngine.UI;
using ES2Types;
using UnityEngine.Purchasing;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Holds only the premium window references; no purchase runs here.
/// </summary>
public class IAP : MonoBehaviour {
	public GameObject PremiumWindow;
	public GameObject PremiumSuccess;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
