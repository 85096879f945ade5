/*
 * Tracks the player's tree health, which enemies reduce when they reach it. The health lives in a
 * save entry that is created at 1000 when missing and rewritten after every hit, so it carries
 * across loads. Start loads the saved health and runs the game-over sequence at once if it is
 * already zero or below. OnTriggerEnter kills the arriving enemy, plays its death effects and
 * subtracts 50. When health reaches zero, it sets GlobalScript's flags, updates the best round per
 * map, reports to a leaderboard, fills the game-over UI and freezes the remaining enemies.
 */
using UnityEngine;
using UnityEngine.UI;

public class tower : MonoBehaviour 
{
	GlobalScript GlobalScriptComponent;
	public GameObject GlobalScript;

	public int health;
	public Slider HealthBar;
	public GameObject ImpactParticles;

	Sounds SoundsComponent;
	AudioSource AudioComponent;

	int BestRound;
	
	void Start ()
	{
		// Seeds the entry so the Load calls below have a value, matching the bar's maximum of
		// 1000.
		if (!ES2.Exists("gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD")) { ES2.Save(1000, "gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD"); }

		GlobalScript = GameObject.FindWithTag("GlobalScript");
		GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();

		SoundsComponent = GlobalScriptComponent.SoundsComponent;
		AudioComponent = SoundsComponent.GetComponent<AudioSource>();

		health = ES2.Load<int>("gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD");
		HealthBar.maxValue = 1000;
		HealthBar.value = ES2.Load<int>("gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD");

		// A saved health of zero or below means the game ended earlier. This branch repeats the
		// game-over sequence and also hides the end-of-round UI.
		if (health <= 0)
		{
			this.GlobalScript.GetComponent<GlobalScript>().GameStart = false;
			this.GlobalScript.GetComponent<GlobalScript>().GameOver = true;
			
			GlobalScriptComponent.EnemyWaves.GetComponent<EnemyWaves>().EndOfRoundUI.SetActive(false);
			
			int CurrentRound = PlayerPrefs.GetInt("CurrentRound");
			int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
			
			// Each map name has its own best-round key and leaderboard. For an unlisted map no
			// branch runs, and BestRound keeps its field value, initially 0.
			if (PlayerPrefs.GetString("map") == "meadow_island")
			{
			BestRound = PlayerPrefs.GetInt("BestRound");
			// Only a higher round overwrites the record. For example, with a best of 12 and a
			// current round of 9, 12 is kept and displayed.
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("BestRound", CurrentRound);
				BestRound = CurrentRound;
			}
			
			// The score is reported only when the local user is signed in.
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.meadow");
			}
			}
			
			if (PlayerPrefs.GetString("map") == "candy_island")
			{
			BestRound = PlayerPrefs.GetInt("CandyBestRound");
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("CandyBestRound", CurrentRound);
				BestRound = CurrentRound;
			}
			
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.candy");
			}
			}
			
			if (PlayerPrefs.GetString("map") == "mini_island")
			{
			BestRound = PlayerPrefs.GetInt("MiniBestRound");
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("MiniBestRound", CurrentRound);
				BestRound = CurrentRound;
			}
			
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.mini");
			}
			}
			
			// Counts how many game overs have occurred.
			int countchecker = PlayerPrefs.GetInt("PremiumDeathCount");
			PlayerPrefs.SetInt("PremiumDeathCount", countchecker+1);

			GlobalScriptComponent.EnemiesKilledText.text = EnemiesKilled.ToString();
			GlobalScriptComponent.CurrentRoundText.text = CurrentRound.ToString();
			GlobalScriptComponent.BestRoundText.text = BestRound.ToString();
			GlobalScriptComponent.GameOverUI.SetActive(true);
			GlobalScriptComponent.GameOverUI.transform.GetChild(0).GetComponent<UIAnimations>().ZoomIn();

			// Zero speed stops the remaining enemies. Retagging them means the "enemy" tag checks
			// in both trigger handlers ignore them.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");	
			foreach (GameObject enemy in enemies) 
			{
				enemy.GetComponent<Enemy>().speed = 0;
				enemy.gameObject.tag = "enemyDead";
			}
		}
	}
	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			// The enemy is marked dead and retagged before EnemyKill.
			collision.GetComponent<Enemy>().alive = false;
			collision.GetComponent<Enemy>().tag = "enemyDead";
			
			collision.GetComponent<Enemy>().EnemyKill();

			// Toggling the object off and on restarts the impact particles.
			ImpactParticles.SetActive(false);
			ImpactParticles.SetActive(true);
			AudioComponent.PlayOneShot(SoundsComponent.Plop, 1f);

			// Every enemy costs a flat 50, whatever its type, so 1000 falls to 950 and 20 hits end
			// the game.
			health = health - 50;
			HealthBar.value = health;

			ES2.Save(health, "gamedata.es?tag=treehealth&encrypt=true&password=YOUR_SAVE_PASSWORD");
		
			// Ground and air enemies draw from separate particle pools. The air effect is raised 1
			// unit and retagged AirDeathParticle so the next search skips it.
			if (collision.gameObject.GetComponent<Enemy>().air == false) 
			{
			GameObject ParticleContainer = GameObject.FindWithTag("EnemyDeathParticleActive");
			if (ParticleContainer != null) 
			{
				ParticleContainer.transform.position = collision.gameObject.transform.position;
				ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(false);
				ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(true);

				ParticleContainer.GetComponent<EnemyDeathParticle>().StartSetTag();
				ParticleContainer.tag = "EnemyDeathParticle";
			}
			}
			else
			{
			GameObject ParticleContainer = GameObject.FindWithTag("AirDeathParticleActive");
			if (ParticleContainer != null) 
			{
				ParticleContainer.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y+1, collision.gameObject.transform.position.z);
				ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(false);
				ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(true);

				ParticleContainer.GetComponent<EnemyDeathParticle>().StartSetTag();
				ParticleContainer.tag = "AirDeathParticle";
			}
			}
	
			// Checked after the save, so the stored value is already zero or below when game over
			// starts.
			if (health <= 0)
			{
			this.GlobalScript.GetComponent<GlobalScript>().GameStart = false;
			this.GlobalScript.GetComponent<GlobalScript>().GameOver = true;
			
			int CurrentRound = PlayerPrefs.GetInt("CurrentRound");
			int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
			
			if (PlayerPrefs.GetString("map") == "meadow_island")
			{
			BestRound = PlayerPrefs.GetInt("BestRound");
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("BestRound", CurrentRound);
				BestRound = CurrentRound;
			}
				
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.meadow");
			}
			}

			if (PlayerPrefs.GetString("map") == "candy_island")
			{
			BestRound = PlayerPrefs.GetInt("CandyBestRound");
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("CandyBestRound", CurrentRound);
				BestRound = CurrentRound;
			}
				
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.candy");
			}
			}

			if (PlayerPrefs.GetString("map") == "mini_island")
			{
			BestRound = PlayerPrefs.GetInt("MiniBestRound");
			if (CurrentRound > BestRound) 
			{
				PlayerPrefs.SetInt("MiniBestRound", CurrentRound);
				BestRound = CurrentRound;
			}
				
			if (Social.localUser.authenticated)
			{
			ReportScore(BestRound, "grp.ptt.mini");
			}
			}
			
			int countchecker = PlayerPrefs.GetInt("PremiumDeathCount");
			PlayerPrefs.SetInt("PremiumDeathCount", countchecker+1);

			GlobalScriptComponent.EnemiesKilledText.text = EnemiesKilled.ToString();
			GlobalScriptComponent.CurrentRoundText.text = CurrentRound.ToString();
			GlobalScriptComponent.BestRoundText.text = BestRound.ToString();
			GlobalScriptComponent.GameOverUI.SetActive(true);
			GlobalScriptComponent.GameOverUI.transform.GetChild(0).GetComponent<UIAnimations>().ZoomIn();

			GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");	
			foreach (GameObject enemy in enemies) 
			{
				enemy.GetComponent<Enemy>().speed = 0;
				enemy.gameObject.tag = "enemyDead";
			}
			}
		}
	}

	/// <summary>
	/// Wraps Social.ReportScore, widening the int round to long. The callback only logs whether the
	/// report succeeded.
	/// </summary>
	void ReportScore(long score, string leaderboardID) 
	{
		Social.ReportScore(score, leaderboardID, (bool success) => 
		{
			Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
		});
	}
}
