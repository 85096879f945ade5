using UnityEngine;

/// <summary>
/// Bubble tower settings. Damage is read by BubbleProjectile, and isEmpty tracks whether an enemy
/// touched the range.
/// </summary>
public class Bubblegun : MonoBehaviour {

GlobalScript GlobalScriptComponent;
public GameObject GlobalScript;
public GameObject Range;
public GameObject FireParticle;
public GameObject Bubble;
public float Damage;
public float FloatChance;
public bool active;
public bool isEmpty;
private bool isPlaying;

	// Use this for initialization
	void Start () {
		// Only local z is stretched, so the range reaches TowerMain.range along the tower's
		// facing.
		Range.transform.localScale = new Vector3(1.0f, 1.0f, GetComponent<TowerMain>().range);
		GlobalScript = GameObject.FindWithTag("GlobalScript");
		GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
		isEmpty = true;
	}
	
	/// <summary>
	/// isEmpty is set true here every step and made false again by OnTriggerStay. The sound starts
	/// once, on the first step with an enemy inside, with weapon sounds on.
	/// </summary>
	void FixedUpdate () {
		if (isEmpty == true) {
		} else {
			if (isPlaying == false && GlobalScriptComponent.SoundsComponent.WeaponSounds){
			GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().loop = true;
			GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.FreezingSound, 0.3f);
			isPlaying = true;}
			isEmpty = true;
			
		}
	}

	void OnTriggerStay (Collider collision) {
		if (collision.gameObject.tag == "enemy") { 
			isEmpty = false;
		}
	}

}
