/*
 * Hides its own GameObject when its Button is clicked, using a listener added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class bubble : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => HideBubble());
	}
	void  HideBubble () {
		gameObject.SetActive(false);
	}

}
