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

	// isEmpty is set true here every step and made false again by OnTriggerStay, so the fire
	// shows while an enemy is inside.
	void FixedUpdate () {
		if (isEmpty == true) {
			FireParticle.SetActive(false);
		} else {
			FireParticle.SetActive(true);
			isEmpty = true;
		}
	}

	void OnTriggerStay(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			// Set false while an enemy is inside; FixedUpdate sets it back to true each step.
			isEmpty = false;
		}
	}
}
