/*
 * Each frame it checks for a left click, raycasts from the main camera and collects any object
 * tagged "Gem". Collecting plays a sound, replays a pooled particle, adds one to the gem count in
 * an encrypted ES2 file, refreshes the total label and shrinks the gem away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ES2Types;

public class Gem : MonoBehaviour {
	public GameObject Sounds;
	Sounds SoundsComponent;
	void Start() 
	{
		SoundsComponent = Sounds.GetComponent<Sounds>();
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray,out hit)) {
				if(hit.transform.tag == "Gem"){
					// Untagging first stops repeat clicks, or another Gem component's Update, from
					// counting the same gem while it shrinks.
					hit.transform.tag = "Untagged";
					SoundsComponent.GetComponent<AudioSource>().PlayOneShot(SoundsComponent.BubblePop);
					GameObject Particle = GameObject.FindWithTag("GemCollectParticle");
					Particle.transform.GetChild(0).gameObject.SetActive(false);
					Particle.transform.GetChild(0).gameObject.SetActive(true);
					Particle.transform.position = hit.transform.position;
					int GemsTotal = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
					ES2.Save(GemsTotal + 1, "gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
					UpdateGems();
					StartCoroutine(HideGem(hit.transform.gameObject));
     			}
    		 }
    	}
	}
	public void UpdateGems ()
	{
		GameObject TotalGems = GameObject.FindWithTag("TotalGems");
		TotalGems.GetComponent<Text>().text = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD").ToString();
	}

	IEnumerator HideGem(GameObject Gem)
	{
		var speed = 0.5f;
 		var t = 0.0f;
 		// Lerp clamps t/speed to 1, so the scale reaches exactly 0 after 0.5 seconds and the loop
 		// ends.
 		while (Gem.transform.localScale.x != 0)
 			{
				Gem.transform.localScale = new Vector3(Mathf.Lerp(1f,0f,t/speed),Mathf.Lerp(1f,0f,t/speed),Mathf.Lerp(1f,0f,t/speed));
				t += Time.deltaTime;
				yield return null;
   			}
   		Destroy(Gem);
 		yield break;
	}
}
