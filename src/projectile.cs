/*
 * Moves a tower's projectile: it waits at the turret's fire point until another script sets fired,
 * then homes on the enemy picked by the tower's Targeter. A coroutine started in OnEnable polls
 * this each frame while the object is active. On contact with an enemy, OnTriggerEnter applies the
 * turret's damage, awards money and sets impact. On a kill it also plays effects, counts the kill,
 * clears the Targeter's lists and current target, and may drop a gem. Start caches components from
 * build, so build must be assigned before the object first enables.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class projectile : MonoBehaviour 
{
	public bool fired;
	public bool impact;
	public bool SecondaryProjectile;
	public GameObject build;
	public GameObject target;
	public GameObject targetlook;
	public GameObject particle;

	int TotalMoney;

	AudioSource AudioComponent;
	TowerMain TowerMainComponent;
	turret TurretComponent;
	Targeter TargetComponent;
	TowerCoins TowerCoinsComponent;
	Text CoinsCollectText;

	void Start ()
	{
		gameObject.AddComponent<AudioSource>();
		AudioComponent = GetComponent<AudioSource>();

		TowerMainComponent = build.GetComponent<TowerMain>();
		TurretComponent = build.GetComponent<turret>();
		TargetComponent = build.GetComponent<Targeter>();
		TowerCoinsComponent = build.GetComponent<TowerCoins>();

		CoinsCollectText = TowerCoinsComponent.CoinsCollect.transform.GetChild(1).GetComponent<Text>();
	}

	void OnEnable()
	{
		StartCoroutine(CheckProjectile());
	}

	IEnumerator CheckProjectile()
	{
		while (true)
		{
			// Until fired, the projectile is pinned to the fire point, so it follows the turret.
			// Clearing fired after a kill returns it there on the next frame.
			if (!fired) { SetProjectileToFirePoint(); }
			if (fired && TurretComponent.active == true) { FireProjectile(); }

			// A target deactivated elsewhere, for example by another projectile, is dropped and
			// reported through impact.
			if (target && target.active == false) 
			{ 
				target = null;
				impact = true;
			}

			yield return null;
		}
	}

	void SetProjectileToFirePoint()
	{
		// Looks up turret directly rather than using TurretComponent, so it also works on the
		// first frame, when OnEnable runs before Start.
		if (!SecondaryProjectile) { transform.position = build.transform.GetComponent<turret>().FirePoint.transform.position; }
		if (SecondaryProjectile) { transform.position = build.transform.GetComponent<turret>().FirePoint2.transform.position; }
	}

	void FireProjectile()
	{
		if (!target)
		{
			//choose target
			if (TargetComponent.TheTarget)
			{
				// An air enemy is aimed through its first child. The aim point is then that
				// object's own first child, so for an air enemy it is two levels down.
				if (TargetComponent.TheTarget.GetComponent<Enemy>().air == true) { target = TargetComponent.TheTarget.gameObject.transform.GetChild(0).gameObject; }
				else { target = TargetComponent.TheTarget.gameObject; }

				targetlook = target.gameObject.transform.GetChild(0).gameObject;
			}
			// With no target on the Targeter, the shot counts as finished immediately.
			if (target == null) { impact = true; }
		}

		if (target)
		{
			transform.LookAt(targetlook.transform.position);
			// Steps FireSpeed × deltaTime toward the aim point without overshooting it, for
			// example 20 × 0.02 = 0.4 units per frame.
			transform.position = Vector3.MoveTowards(transform.position, targetlook.transform.position, TurretComponent.FireSpeed*Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "enemy")
		{
			var Blast = TurretComponent.Blast;
			if (Blast) 
			{
				// Turning Blast off and on restarts it before it is moved to the hit point.
				Blast.SetActive(false);
				Blast.SetActive(true);
				Blast.transform.position = collision.transform.position;
			}

			collision.gameObject.GetComponent<Enemy>().health -= TurretComponent.damage;
			collision.gameObject.GetComponent<Enemy>().HealthBar.value -= TurretComponent.damage;

			if (collision.gameObject.GetComponent<Enemy>().air == false) 
			{
				// Only ground enemies get their health text refreshed.
				int rounded = Mathf.RoundToInt(collision.gameObject.GetComponent<Enemy>().health);
				collision.gameObject.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = rounded.ToString();
			}
	
			if (collision.gameObject.GetComponent<Enemy>().health <= 0) 
			{
				build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1f); 

				//trigger particle
				var ParticleContainer = GameObject.FindWithTag("EnemyDeathParticleActive");
				if (ParticleContainer != null) 
				{
					ParticleContainer.transform.position = collision.gameObject.transform.position;
					if (collision.gameObject.GetComponent<Enemy>().air == true) 
					{
						ParticleContainer.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y + 1, collision.gameObject.transform.position.z);
					}

					ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(false);
					ParticleContainer.GetComponent<EnemyDeathParticle>().container.SetActive(true);

					ParticleContainer.GetComponent<EnemyDeathParticle>().DelayTime = 0;
					ParticleContainer.GetComponent<EnemyDeathParticle>().StartSetTag();
					ParticleContainer.tag = "EnemyDeathParticle";
				}
	
				//capture them
				collision.GetComponent<Enemy>().alive = false;
				collision.GetComponent<Enemy>().tag = "enemyDead";

				//collect
				int total = PlayerPrefs.GetInt("EnemiesKilled");
				PlayerPrefs.SetInt("EnemiesKilled", total + 1);

				fired = false;
				TargetComponent.badguys.Remove(collision.gameObject);
				TargetComponent.airenemies.Remove(collision.gameObject);
				
				// The integer Range excludes 7, so 0–6 are equally likely and a gem drops 1 time
				// in 7.
				int randomGems = Random.Range(0,7);
				if (randomGems == 1) 
				{ 					
					GameObject gem = Instantiate(build.GetComponent<TowerMain>().GlobalScriptComponent.Gem, new Vector3(1f,0.22f,5f), build.GetComponent<TowerMain>().GlobalScriptComponent.Gem.transform.rotation); 
					// The gem keeps the enemy's x and z but sits at height 0.52.
					gem.transform.position = new Vector3(collision.gameObject.transform.position.x, 0.52f, collision.gameObject.transform.position.z);
				}

				TargetComponent.TheTarget = null;				
								
				//destroy them
				collision.gameObject.GetComponent<Enemy>().EnemyKill();
			}

			// Money is added for every enemy hit, not only for kills.
			GameObject.FindWithTag("Money").GetComponent<Money>().AddMoney(1);

			impact = true;

			// A secondary projectile snaps back to FirePoint2 at once.
			if (SecondaryProjectile) { transform.position = TurretComponent.FirePoint2.transform.position; }
		}
	}
}
