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

	void OnTriggerStay(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			// Only cleared here, when an enemy is inside the trigger; it is never set true again
			// here.
			isEmpty = false;
		}
	}
}
