/*
 * Keeps the loading screen alive across scene loads and animates its slider from 0 to 1 over about
 * five seconds, then zooms out its first child. In the Preload scene it also jumps to Main and
 * sets meadow_island as the default map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class preloader : MonoBehaviour {


	public Slider slider; 
	// Use this for initialization

	void Awake (){

		DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
		StartCoroutine (LoadingBarAnimation ());

		if (SceneManager.GetActiveScene ().name == "Preload")
			SceneManager.LoadScene ("Main");

		if (PlayerPrefs.GetString ("map") == string.Empty)
			PlayerPrefs.SetString ("map", "meadow_island");
		
	}

	public void LoadingBar (){
		
		StartCoroutine (LoadingBarAnimation ());
	}

	public IEnumerator LoadingBarAnimation(){


		float speed = 5.0f; 
		float t = 0.0f;

		slider.GetComponent<Slider> ().value = 0;

		// Mathf.Lerp clamps t/speed to 1, so the value becomes exactly 1 once t passes 5 and the
		// loop ends.
		while(slider.GetComponent<Slider>().value != 1)
		{
			slider.GetComponent<Slider> ().value = Mathf.Lerp  (0, 1, t/speed);
			t += Time.deltaTime;
			yield return null;
		}
		transform.GetChild (0).GetComponent<UIAnimations> ().ZoomOut ();
	}

}
