/*
 * Damages ground enemies in its trigger every physics step while the owning FlameThrower is
 * active. On a kill it reuses a free death effect, marks the enemy dead, may drop a gem, counts
 * the kill in PlayerPrefs and calls EnemyKill.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlamethrowerProjectile : MonoBehaviour {
	public GameObject build;
	FlameThrower FlameThrowerComponent;
	float OriginalSpeed;
	Vector3 EnemyIceSize;

	void Start()
	{
		FlameThrowerComponent = build.GetComponent<FlameThrower>();
	}

	void OnTriggerStay(Collider collision)
	{
		if (FlameThrowerComponent.active == true && collision.gameObject.tag == "enemy" && !collision.GetComponent<Enemy>().air)
		{
			// Damage is applied once per OnTriggerStay call, so it is not scaled by frame time.
			collision.gameObject.GetComponent<Enemy>().health -= FlameThrowerComponent.Damage;
			collision.gameObject.GetComponent<Enemy>().HealthBar.value -= FlameThrowerComponent.Damage;
			int Health = Mathf.RoundToInt(collision.gameObject.GetComponent<Enemy>().health);
			collision.gameObject.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = Health.ToString();
			if (collision.gameObject.GetComponent<Enemy>().health <= 0)
			{
				GameObject particle = GameObject.FindWithTag("EnemyDeathParticleActive");

				if (particle != null)
				{
					particle.transform.position = collision.gameObject.transform.position;
					particle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
					particle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
					particle.GetComponent<EnemyDeathParticle>().StartSetTag();
					// Retagging marks the effect as busy, so later kills skip it until SetTag
					// frees it.
					particle.tag = "EnemyDeathParticle";
				}
				collision.gameObject.GetComponent<Enemy>().alive = false;
				// The new tag fails the "enemy" check above, so later trigger calls stop damaging
				// this enemy.
				collision.gameObject.GetComponent<Enemy>().tag = "enemyDead";
				// Integer Random.Range excludes 7 and gives 0 to 6, so a gem drops on one roll in
				// seven.
				int randomGems = Random.Range(0, 7);
				if (randomGems == 1)
				{
					GameObject Gem = Instantiate(build.GetComponent<TowerMain>().GlobalScriptComponent.Gem, new Vector3(1f, 0.22f, 5), build.GetComponent<TowerMain>().GlobalScriptComponent.Gem.transform.rotation);
					Gem.transform.position = new Vector3(collision.transform.position.x, 0.52f, collision.transform.position.z);
				}
				int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
				PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled + 1);
				collision.gameObject.GetComponent<Enemy>().EnemyKill();
			}
		}
	}
}
