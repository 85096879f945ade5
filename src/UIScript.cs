/*
 * Drives the game screen's interface. On start it restores the chosen island, places the tutorial,
 * decides on premium prompts and applies five sound and display settings from PlayerPrefs and ES2
 * saves. It then exposes handlers for buttons and toggles. Each setting is stored as an int: 2
 * means on, 1 means off, and an unset 0 is treated as on and written back as 2. Start and the
 * toggle handlers push that value into the tagged Sounds, GlobalScript or AudioListener, while
 * UpdateToggles only moves the Toggle widgets to match. Coin packages convert saved gems into
 * Money, RestartGame resets saves and reloads Main behind the loader, and PauseWave freezes tagged
 * enemies, soldiers and towers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UIScript : MonoBehaviour
{

	//Buttons
	public Button MenuButton;//Menu button

	//GameObjects
	public GameObject MenuUI;//Menu user interface

	/// <summary>
	/// High-score labels that UpdateMenuData fills from the per-island best round keys.
	/// </summary>
	public Text MeadowIslandHighScore;
	public Text CandyIslandHighScore;
	public Text MiniIslandHighScore;

	/// <summary>
	/// Visible only while the saved round is 1; Start moves it to the screen point of the current
	/// map's tile.
	/// </summary>
	public GameObject IntroTutorial;
	/// <summary>
	/// Start replaces this with the object tagged Loading. ShowLoader needs that object's first
	/// child to carry UIAnimations and the root to carry a preloader.
	/// </summary>
	public GameObject LoadingScreen;//Loading screen
	public GameObject Review;//Review

	/// <summary>
	/// Start activates one entry at random, so the array must not be empty when the prompt
	/// conditions hold.
	/// </summary>
	public GameObject[] PremiumWindow;//Premium window pop-ups
	public GameObject RareGemsWindow;//Premium window
	public GameObject PremiumButton;//Premium button
	public GameObject IAPCanvas;

	public GameObject QuiteGameWindow;//Quite game window

	/// <summary>
	/// Island panels. Start marks the current map's panel as selected by making it opaque and
	/// non-interactable and hiding its button.
	/// </summary>
	public GameObject MeadowIsland;
	public GameObject CandyIsland;
	public GameObject MiniIsland;

	public Button MeadowIslandButton;
	public Button CandyIslandButton;
	public Button MiniIslandButton;

	public GameObject SpeedButton;//Speed button

	public static GameObject IAPGems;

	public Text GemConversionText;
	//Vectors
	Vector3 IntroTutorialTilePosition;
	//Toggles
	public Toggle BackgroundMusicToggle;
	public Toggle EnemySoundsToggle;
	public Toggle WeaponSoundsToggle;
	public Toggle AllSoundsToggle;
	public Toggle WeaponBubbleToggle;

	// Use this for initialization
	void Start ()
	{

		// The tutorial stays visible only when the saved round is exactly 1.
		if (ES2.Load<int>("gamedata.es?tag=round&encrypt=true&password=YOUR_SAVE_PASSWORD") != 1) 
			IntroTutorial.SetActive (false);

		// With no map chosen yet, the meadow tile is used. An unrecognised map name leaves the
		// position at Vector3.zero.
		if (PlayerPrefs.GetString ("map") == string.Empty)
			IntroTutorialTilePosition = new Vector3 (-1.0f,-0.25f,-3.0f);
		if (PlayerPrefs.GetString ("map") == "meadow_island") {
			IntroTutorialTilePosition = new Vector3 (-1.0f,-0.25f,-3.0f);
			MeadowIsland.GetComponent<CanvasGroup> ().alpha = 1.0f;
			MeadowIsland.GetComponent<CanvasGroup> ().interactable = false;
			MeadowIslandButton.gameObject.SetActive (false);
		}
		if (PlayerPrefs.GetString ("map") == "candy_island") {
			IntroTutorialTilePosition = new Vector3 (0f,-0.25f,-2.0f);
			CandyIsland.GetComponent<CanvasGroup> ().alpha = 1.0f;
			CandyIsland.GetComponent<CanvasGroup> ().interactable = false;
			CandyIslandButton.gameObject.SetActive (false);
		}
		if (PlayerPrefs.GetString ("map") == "mini_island") {
			IntroTutorialTilePosition = new Vector3 (0.0f,-0.25f,-5.0f);
			MiniIsland.GetComponent<CanvasGroup> ().alpha = 1.0f;
			MiniIsland.GetComponent<CanvasGroup> ().interactable = false;
			MiniIslandButton.gameObject.SetActive (false);
		}

		// This overrides any inspector value, so an object tagged Loading has to exist in the
		// scene for ShowLoader to work.
		LoadingScreen = GameObject.FindWithTag ("Loading");//Find the loading screen with tag


		// The tutorial is a UI element, so the world tile position is projected through the main
		// camera into screen pixels.
		Vector3 pos = Camera.main.WorldToScreenPoint (IntroTutorialTilePosition);
		IntroTutorial.transform.position = pos;//Get the intro tutorial tile position

		// Shown only after the rare gems window has been closed once, for non-premium players, and
		// after more than 3 counted restarts or quits. For example, a count of 4 passes and is
		// then reset to 0.
		if (PlayerPrefs.GetInt("RareGemsWindow") == 1 && PlayerPrefs.GetInt ("premium") != 1 && PlayerPrefs.GetInt("PremiumDeathCount") > 3) {
			
			// Random.Range with ints excludes the maximum, giving an index from 0 to Length - 1.
			int random = UnityEngine.Random.Range (0, PremiumWindow.Length);
			PremiumWindow[random].SetActive (true);
			PremiumWindow[random].GetComponent<UIAnimations>().ZoomIn ();
			PlayerPrefs.SetInt ("PremiumDeathCount", 0);
		}
		// The rare gems window reopens on every start until CloseRareGemsWindow stores 1.
		if (PlayerPrefs.GetInt ("RareGemsWindow") != 1)
			RareGemsWindow.SetActive (true);


		if (PlayerPrefs.GetInt ("premium") == 1) {
			
			PremiumButton.transform.GetChild (0).gameObject.GetComponent<Text> ().text = "Premium Active";
			SpeedButton.SetActive (true);
		} else
			SpeedButton.SetActive (false);

		//Background music setting 
		if (PlayerPrefs.GetInt ("AmbientMusic") == 2) {
			
			// Value 2 means on. The music fades in over about one second through
			// EnableBackgroundMusic.
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().BackgroundMusic = true;
			StartCoroutine (EnableBackgroundMusic());
		} else if (PlayerPrefs.GetInt ("AmbientMusic") == 1) {
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().BackgroundMusic = false;
			StartCoroutine (DisableBackgroundMusic ());
		} else {
			// An unset key reads as 0, so it defaults to on and is persisted as 2; later reads
			// then take the first branch.
			PlayerPrefs.SetInt ("AmbientMusic", 2);
			StartCoroutine (EnableBackgroundMusic ());
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().BackgroundMusic = true;
		}

		//Enemy sounds settings
		if (PlayerPrefs.GetInt ("EnemySounds") == 2) {
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().EnemySounds = true;

		} else if (PlayerPrefs.GetInt ("EnemySounds") == 1) {
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().EnemySounds = false;
		} else {
			PlayerPrefs.SetInt ("EnemySounds", 2);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().EnemySounds = true;
		}

		//Weapon sounds settings
		if (PlayerPrefs.GetInt ("WeaponSounds") == 2) {
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().WeaponSounds = true;

		} else if (PlayerPrefs.GetInt ("WeaponSounds") == 1) {
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().WeaponSounds = false;
		} else {
			PlayerPrefs.SetInt ("WeaponSounds", 2);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().WeaponSounds = true;
		}

		//ALl sounds setting
		if (PlayerPrefs.GetInt ("AllSounds") == 2) {

			// AudioListener.pause silences all audio at once, independent of the per-category
			// flags on Sounds.
			AudioListener.pause = false;

		} else if (PlayerPrefs.GetInt ("AllSounds") == 1) {
			AudioListener.pause = true;
		} else {
			PlayerPrefs.SetInt ("AllSounds", 2);
			AudioListener.pause = false;

		}

		//Weapon bubble settings
		if (PlayerPrefs.GetInt ("WeaponBubble") == 2) {
			
			GameObject.FindGameObjectWithTag ("GlobalScript").GetComponent<GlobalScript> ().WeaponBubble = true;

		} else if (PlayerPrefs.GetInt ("WeaponBubble") == 1) {
			GameObject.FindGameObjectWithTag ("GlobalScript").GetComponent<GlobalScript> ().WeaponBubble = false;

		} else {
			PlayerPrefs.SetInt ("WeaponBubble", 2);
			GameObject.FindGameObjectWithTag ("GlobalScript").GetComponent<GlobalScript> ().WeaponBubble = true;

		}
	}


	// Update is called once per frame
	void Update ()
	{
		//Show quit game window when presses the escape key
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape opens the quit confirmation; QuitGame is the handler that actually exits.
			QuiteGameWindow.SetActive (true);
			QuiteGameWindow.GetComponent<UIAnimations>().ZoomIn ();
		}
	}

	/// <summary>
	/// Moves each settings Toggle to its stored state without touching audio directly. Each toggle
	/// is first set to the opposite value, so its value always changes and any onValueChanged
	/// listener fires, ending on the stored state. Unset keys show as on.
	/// </summary>
	public void UpdateToggles(){
		//Background music setting 
		if (PlayerPrefs.GetInt ("AmbientMusic") == 2) {

			BackgroundMusicToggle.isOn = false;
			BackgroundMusicToggle.isOn = true;
		} else if (PlayerPrefs.GetInt ("AmbientMusic") == 1) {

			BackgroundMusicToggle.isOn = true;
			BackgroundMusicToggle.isOn = false;
		} else {

			BackgroundMusicToggle.isOn = false;
			BackgroundMusicToggle.isOn = true;
		}

		//Enemy sounds settings
		if (PlayerPrefs.GetInt ("EnemySounds") == 2) {

			EnemySoundsToggle.isOn = false;
			EnemySoundsToggle.isOn = true;
		} else if (PlayerPrefs.GetInt ("EnemySounds") == 1) {

			EnemySoundsToggle.isOn = true;
			EnemySoundsToggle.isOn = false;
		} else {

			EnemySoundsToggle.isOn = false;
			EnemySoundsToggle.isOn = true;
		}

		//Weapon sounds settings
		if (PlayerPrefs.GetInt ("WeaponSounds") == 2) {

			WeaponSoundsToggle.isOn = false;
			WeaponSoundsToggle.isOn = true;
		} else if (PlayerPrefs.GetInt ("WeaponSounds") == 1) {

			WeaponSoundsToggle.isOn = true;
			WeaponSoundsToggle.isOn = false;
		} else {

			WeaponSoundsToggle.isOn = false;
			WeaponSoundsToggle.isOn = true;
		}

		//ALl sounds setting
		if (PlayerPrefs.GetInt ("AllSounds") == 2) {

			AllSoundsToggle.isOn = false;
			AllSoundsToggle.isOn = true;


		} else if (PlayerPrefs.GetInt ("AllSounds") == 1) {

			AllSoundsToggle.isOn = true;
			AllSoundsToggle.isOn = false;

		} else {

			AllSoundsToggle.isOn = false;
			AllSoundsToggle.isOn = true;

		}

		//Weapon bubble settings
		if (PlayerPrefs.GetInt ("WeaponBubble") == 2) {

			WeaponBubbleToggle.isOn = false;
			WeaponBubbleToggle.isOn = true;
		} else if (PlayerPrefs.GetInt ("WeaponBubble") == 1) {

			WeaponBubbleToggle.isOn = true;
			WeaponBubbleToggle.isOn = false;
		} else {

			WeaponBubbleToggle.isOn = false;
			WeaponBubbleToggle.isOn = true;
		}
	}
	public void QuitGame(){
		Application.Quit ();
	}

	//If user just quits the game also add to the premium death count
	void OnApplicationQuit(){
		
		// Quitting raises the same counter that RestartGame raises, which Start compares against 3
		// for the premium prompt.
		int CurrentValue = PlayerPrefs.GetInt ("PremiumDeathCount");
		PlayerPrefs.SetInt ("PremiumDeathCount", CurrentValue + 1);

	}

	/// <summary>
	/// Shows the loader's first child with a zoom animation and restarts its progress bar.
	/// </summary>
	void ShowLoader(){
		
		LoadingScreen.transform.GetChild (0).gameObject.SetActive (true);
		LoadingScreen.transform.GetChild (0).GetComponent<UIAnimations> ().ZoomIn ();
		LoadingScreen.GetComponent<preloader> ().LoadingBar ();
	}

	/// <summary>
	/// Opens the store page, adds 500 money and saves it at once, then sets RateDontAskAgain.
	/// </summary>
	public void AddBonusCoins(){
		Application.OpenURL("itms-apps://itunes.apple.com/app/protect-the-tree/idYOUR_APP_ID");
		GameObject.FindWithTag ("Money").GetComponent<Money> ().AddMoney (500);
		GameObject.FindWithTag ("Money").GetComponent<Money> ().SaveMoney ();
		PlayerPrefs.SetInt ("RateDontAskAgain", 1);
	}

	public void DontAskAgain(){
		PlayerPrefs.SetInt ("RateDontAskAgain", 1);
	}

	/// <summary>
	/// Writes the gem count from the encrypted gems save into the object tagged TotalGems. The coin
	/// packages call this after each deduction.
	/// </summary>
	public void UpdateGems(){

		GameObject TotalGems = GameObject.FindWithTag ("TotalGems");
		TotalGems.GetComponent<Text> ().text = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD").ToString ();

	}

	//Enable or disable background music
	public void BackgroundMusic(){

		// Stores the toggle state with the same 2/1 encoding that Start reads, fades the camera's
		// AudioSource, then updates the flag on Sounds.
		if (BackgroundMusicToggle.isOn) {
			PlayerPrefs.SetInt ("AmbientMusic", 2);
			StartCoroutine (EnableBackgroundMusic());
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().BackgroundMusic = true;
		} else {
			PlayerPrefs.SetInt ("AmbientMusic", 1);
			StartCoroutine (DisableBackgroundMusic ());
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().BackgroundMusic = false;
		}
	}

	//Enable or disable enemy sounds
	public void EnemySounds(){
		if (EnemySoundsToggle.isOn) {
			PlayerPrefs.SetInt ("EnemySounds", 2);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().EnemySounds = true;
		} else {
			PlayerPrefs.SetInt ("EnemySounds", 1);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().EnemySounds = false;
		}
	}

	//Enable or disable weapon sounds
	public void WeaponSounds(){
		if (WeaponSoundsToggle.isOn) {
			PlayerPrefs.SetInt ("WeaponSounds", 2);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().WeaponSounds = true;
		} else {
			PlayerPrefs.SetInt ("WeaponSounds", 1);
			GameObject.FindGameObjectWithTag ("Sounds").GetComponent<Sounds> ().WeaponSounds = false;
		}
	}

	//Enable or disable all sounds
	public void AllSounds(){
		// Pausing the AudioListener mutes everything, while the other toggles only flip
		// per-category flags.
		if (AllSoundsToggle.isOn) {
			PlayerPrefs.SetInt ("AllSounds", 2);
			AudioListener.pause = false;
		} else {
			PlayerPrefs.SetInt ("AllSounds", 1);
			AudioListener.pause = true;
		}
	}


	//Enable or disable weapon bubble
	public void WeaponBubble(){
		if (WeaponBubbleToggle.isOn) {
			PlayerPrefs.SetInt ("WeaponBubble", 2);
			GameObject.FindGameObjectWithTag ("GlobalScript").GetComponent<GlobalScript> ().WeaponBubble = true;
		} else {
			PlayerPrefs.SetInt ("WeaponBubble", 1);
			GameObject.FindGameObjectWithTag ("GlobalScript").GetComponent<GlobalScript> ().WeaponBubble = false;
		}
	}

	//Purchase package functions
	public void CoinPackage1(){

		// Trades 20 gems for 200 money. All three packages share this flow at a 1:10 rate and
		// differ only in amounts. Nothing happens once GemConversion reaches 0, and a short
		// balance opens the IAP object's third child instead.
		int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
		int Conversions = PlayerPrefs.GetInt ("GemConversion");

		if (Conversions > 0) {
			if (TotalGems < 20) {
				GameObject IAP = GameObject.FindWithTag ("IAP");
				IAP.transform.GetChild (2).transform.gameObject.SetActive (true);
				IAP.transform.GetChild (2).GetComponent<UIAnimations> ().ZoomIn ();
			} else {
				// For example, 35 gems become 15 saved. The conversion count drops by one and is
				// re-read for the label before money is added and saved.
				ES2.Save<int> (TotalGems - 20,"gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
				UpdateGems ();
				PlayerPrefs.SetInt ("GemConversion", Conversions - 1);
				Conversions = PlayerPrefs.GetInt ("GemConversion");
				GemConversionText.text = "CONVERSIONS REMAINING: " + Conversions.ToString ();
				GameObject.FindWithTag ("Money").GetComponent<Money> ().AddMoney (200);
				GameObject.FindWithTag ("Money").GetComponent<Money> ().SaveMoney ();
			}
		}
	}

	public void CoinPackage2(){
		
		// Same flow as CoinPackage1, with 100 gems for 1000 money. For example, 150 gems and 3
		// conversions leave 50 gems and 2 conversions.
		int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
		int Conversions = PlayerPrefs.GetInt ("GemConversion");

		if (Conversions > 0) {
			if (TotalGems < 100) {
				GameObject IAP = GameObject.FindWithTag ("IAP");
				IAP.transform.GetChild (2).transform.gameObject.SetActive (true);
				IAP.transform.GetChild (2).GetComponent<UIAnimations> ().ZoomIn ();
			} else {
				ES2.Save<int> (TotalGems - 100,"gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
				UpdateGems ();
				PlayerPrefs.SetInt ("GemConversion", Conversions - 1);
				Conversions = PlayerPrefs.GetInt ("GemConversion");
				GemConversionText.text = "CONVERSIONS REMAINING: " + Conversions.ToString ();
				GameObject.FindWithTag ("Money").GetComponent<Money> ().AddMoney (1000);
				GameObject.FindWithTag ("Money").GetComponent<Money> ().SaveMoney ();
			}
		}
	}

	public void CoinPackage3(){
		
		// Same flow as CoinPackage1, with 200 gems for 2000 money.
		int TotalGems = ES2.Load<int>("gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
		int Conversions = PlayerPrefs.GetInt ("GemConversion");

		if (Conversions > 0) {
			if (TotalGems < 200) {
				GameObject IAP = GameObject.FindWithTag ("IAP");
				IAP.transform.GetChild (2).transform.gameObject.SetActive (true);
				IAP.transform.GetChild (2).GetComponent<UIAnimations> ().ZoomIn ();
			} else {
				ES2.Save<int> (TotalGems - 200,"gemsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
				UpdateGems ();
				PlayerPrefs.SetInt ("GemConversion", Conversions - 1);
				Conversions = PlayerPrefs.GetInt ("GemConversion");
				GemConversionText.text = "CONVERSIONS REMAINING: " + Conversions.ToString ();
				GameObject.FindWithTag ("Money").GetComponent<Money> ().AddMoney (2000);
				GameObject.FindWithTag ("Money").GetComponent<Money> ().SaveMoney ();
			}
		}
	}

	public void ClosePremiumWindow(){
		
	}

	/// <summary>
	/// Storing 1 stops Start from reopening the rare gems window and lets the premium prompt check
	/// pass its first condition.
	/// </summary>
	public void CloseRareGemsWindow(){
		PlayerPrefs.SetInt ("RareGemsWindow", 1);
	}

	/// <summary>
	/// Resets progress: writes starting tree health and coins, deletes the game and enemy save
	/// files, then saves the unique-object state. Towers are removed from
	/// UniqueObjectManager.CreatedObjects before Save, so they are left out of that save.
	/// </summary>
	public void RestartGame (){
		ES2.Save<int> (1000, "gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD"); 
		ES2.Save<int> (250, "coinsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
		ES2.Delete ("gamedata.es");
		ES2.Delete ("enemy.es");

		GameObject[] Towers = GameObject.FindGameObjectsWithTag ("Tower");

		foreach (GameObject Tower in Towers) {
			UniqueObjectManager.CreatedObjects.Remove (Tower);
		}

		GameObject.FindGameObjectWithTag("SaveManager").GetComponent<UniqueSaveManager>().Save();


		// Counts this restart toward the premium prompt threshold.
		int CurrentValue = PlayerPrefs.GetInt ("PremiumDeathCount");
		PlayerPrefs.SetInt ("PremiumDeathCount", CurrentValue + 1);
		ShowLoader ();

		// The best round is kept per map and only ever raised. For example, a current round of 12
		// over a best of 9 stores 12, while 7 leaves 9.
		int CurrentRound = PlayerPrefs.GetInt ("CurrentRound");

		if (PlayerPrefs.GetString ("map") == "meadow_island") {
			int BestRound = PlayerPrefs.GetInt ("BestRound");
			if (CurrentRound > BestRound) {
				PlayerPrefs.SetInt ("BestRound", CurrentRound);
			}
		}
		if (PlayerPrefs.GetString ("map") == "candy_island") {
			int BestRound = PlayerPrefs.GetInt ("CandyBestRound");
			if (CurrentRound > BestRound) {
				PlayerPrefs.SetInt ("CandyBestRound", CurrentRound);
			}
		}
		if (PlayerPrefs.GetString ("map") == "mini_island") {
			int BestRound = PlayerPrefs.GetInt ("MiniBestRound");
			if (CurrentRound > BestRound) {
				PlayerPrefs.SetInt ("MiniBestRound", CurrentRound);
			}
		}


		// ShowLoader ran earlier in this method, so the loader is visible during the wait in
		// RestartMap.
		StartCoroutine(RestartMap());
	}

	//Change the timescale 
	public void ChangeTimeScale(Text TimeScaleText){
		StartCoroutine(ChangeTimeScaleCR(TimeScaleText));
	}


	//Pause wave function by freezeing enemies and towers and soldiers
	public void PauseWave (GameObject PauseButton){

		// The arrays are gathered once and used by whichever branch runs; objects spawned later
		// are not affected.
		GameObject[] Enemies = GameObject.FindGameObjectsWithTag ("enemy");
		GameObject[] Soldiers = GameObject.FindGameObjectsWithTag ("soldier");
		GameObject[] Towers = GameObject.FindGameObjectsWithTag ("Tower");


		// The PauseWave key flips between 0 and 1, and any other stored value makes this method do
		// nothing. Because PlayerPrefs persists, a 1 left over from an earlier session makes the
		// next call resume.
		if (PlayerPrefs.GetInt ("PauseWave") == 0) {
			PlayerPrefs.SetInt ("PauseWave", 1);
			GameObject.FindGameObjectWithTag("GlobalScript").GetComponent<GlobalScript>().WavePaused = true;

			foreach (GameObject enemy in Enemies) {
				enemy.GetComponent<Enemy> ().speed = 0;

			}
			foreach (GameObject tower in Towers) {
				// Only towers with a TowerMain component are disabled; other Tower-tagged objects
				// are skipped.
				if (tower.GetComponent<TowerMain>()) {
					tower.GetComponent<TowerMain> ().DisableTower ();
				}
			}
			foreach (GameObject soldier in Soldiers) {
				soldier.GetComponent<soldier> ().speed = 0;
			}

			// Swaps the button's first and second children to show the paused state.
			PauseButton.transform.GetChild (0).gameObject.SetActive (false);
			PauseButton.transform.GetChild (1).gameObject.SetActive (true);

		} else if(PlayerPrefs.GetInt ("PauseWave") == 1) {
			PlayerPrefs.SetInt ("PauseWave", 0);
			GameObject.FindGameObjectWithTag("GlobalScript").GetComponent<GlobalScript>().WavePaused = false;
			foreach (GameObject enemy in Enemies) {
				// On resume, a frozen enemy gets its reduced FrozenSpeed back rather than its full
				// OriginalSpeed.
				if (enemy.GetComponent<Enemy> ().isFrozen)
					enemy.GetComponent<Enemy> ().speed = enemy.GetComponent<Enemy> ().FrozenSpeed;
				else
					enemy.GetComponent<Enemy> ().speed = enemy.GetComponent<Enemy> ().OriginalSpeed;

			}
			foreach (GameObject tower in Towers) {
				if (tower.GetComponent<TowerMain>()) {
					tower.GetComponent<TowerMain> ().EnableTower ();
				}
			}
			foreach (GameObject soldier in Soldiers) {
				// Soldiers resume at a fixed speed of 1, not a stored value.
				soldier.GetComponent<soldier> ().speed = 1;
			}


			PauseButton.transform.GetChild (0).gameObject.SetActive (true);
			PauseButton.transform.GetChild (1).gameObject.SetActive (false);
		}
	}

	//Chnage timescale coroutine
	IEnumerator ChangeTimeScaleCR (Text TimeScaleText){
		// Cycles 1 → 1.5 → 2 → 2.5 → 1 and updates the label. Any other time scale, such as 0,
		// falls through unchanged. The exact float comparisons match because these values are only
		// ever assigned from the same literals.
		if (Time.timeScale == 1) {
			Time.timeScale = 1.5f;
			TimeScaleText.text="x1.5";
		}
		else if (Time.timeScale == 1.5f) {
			Time.timeScale = 2f;
			TimeScaleText.text="x2";
		}
		else if (Time.timeScale == 2f) {
			Time.timeScale = 2.5f;
			TimeScaleText.text="x2.5";
		}
		else if (Time.timeScale == 2.5f) {
			Time.timeScale = 1;
			TimeScaleText.text="x1";
		}
		yield break;
	}

	/// <summary>
	/// Fades the main camera's AudioSource from 0.5 toward 0 over about one second. Time.deltaTime
	/// is scaled, so a higher time scale shortens the fade.
	/// </summary>
	IEnumerator DisableBackgroundMusic (){
		float speed = 1.0f; 

		float t = 0.0f;
		while(1.0f > t)
		{

			Camera.main.GetComponent<AudioSource> ().volume = Mathf.Lerp  (0.5f,0f,t/speed);

			t += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Mirror of DisableBackgroundMusic, rising from 0 toward 0.5.
	/// </summary>
	IEnumerator EnableBackgroundMusic (){
		float speed = 1.0f; 

		float t = 0.0f;
		while(1.0f > t)
		{

			Camera.main.GetComponent<AudioSource> ().volume = Mathf.Lerp  (0f,0.5f,t/speed);

			t += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator RestartMap(){

		// WaitForSeconds uses scaled time, so at x2 the wait lasts about one real second.
		yield return new WaitForSeconds (2.0f);
		SceneManager.LoadScene ("Main");
	}

	/// <summary>
	/// Missing keys read as 0. The premium label is only ever set here, never reverted.
	/// </summary>
	public void UpdateMenuData(){
		MeadowIslandHighScore.text = PlayerPrefs.GetInt ("BestRound").ToString();
		CandyIslandHighScore.text = PlayerPrefs.GetInt ("CandyBestRound").ToString();
		MiniIslandHighScore.text = PlayerPrefs.GetInt ("MiniBestRound").ToString();


		if (PlayerPrefs.GetInt ("premium") == 1) {
			
			PremiumButton.transform.GetChild (0).gameObject.GetComponent<Text> ().text = "Premium Active";
		}
	}
}
