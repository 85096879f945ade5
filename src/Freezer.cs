using UnityEngine;
using UnityEngine.UI;

public class Freezer : MonoBehaviour {
	public GameObject GlobalScript;
	public GameObject Sounds;
	public GameObject Range;
	public GameObject FreezerParticle;
	public float FreezeDamage;
	public float FrozenTime;
	public bool active;
	public bool isEmpty;
	private bool isPlaying;
	GlobalScript GlobalScriptComponent;
	Sounds SoundsComponent;
	void Start() 
	{
		// Trigger length follows the tower's range along z.
		Range.transform.localScale = new Vector3 (1, 1, GetComponent<TowerMain>().range);
		GlobalScript = GameObject.FindWithTag("GlobalScript");
		GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
		isEmpty = true;

		SoundsComponent = GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent;
	}

	// isEmpty is set true here every step and made false again by OnTriggerStay, so the particle
	// shows while an enemy is inside. The sound starts once, with weapon sounds on.
	void FixedUpdate () {
		if (isEmpty == true) {
			FreezerParticle.SetActive(false);
		} else {
			FreezerParticle.SetActive(true);
			if (isPlaying == false && SoundsComponent.WeaponSounds){
			SoundsComponent.GetComponent<AudioSource>().PlayOneShot(SoundsComponent.FreezingSound, 0.3f);
			isPlaying = true;}
			isEmpty = true;
		}
	}

	void OnTriggerStay(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			// Cleared while an enemy is inside the trigger; FixedUpdate sets it true again.
			isEmpty = false;
		}
	}
}
