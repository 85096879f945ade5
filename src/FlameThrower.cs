using UnityEngine;
using UnityEngine.UI;

public class FlameThrower : MonoBehaviour {
	public GameObject GlobalScript;
	public GameObject Range;
	public GameObject FireParticle;
	public float Damage;
	public bool active;
	public bool isEmpty;
	private bool isPlaying;
	GlobalScript GlobalScriptComponent;
	Sounds SoundsComponent;
	void Start() 
	{
		// Stretches the range trigger along z by the tower's range, e.g. range 3 gives a trigger
		// three times its base length.
		Range.transform.localScale = new Vector3 (1, 1, GetComponent<TowerMain>().range);
		GlobalScript = GameObject.FindWithTag("GlobalScript");
		GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
		isEmpty = true;
		SoundsComponent = GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent;
	}

	void OnTriggerStay(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			// This only ever sets false; nothing here sets it back to true while the tower runs.
			isEmpty = false;
		}
	}
}
