/*
 * Handles a bubble gun tower's effect on ground enemies inside its trigger. Each physics step that
 * an enemy stays inside while the gun is active, the enemy loses the gun's damage, and at zero
 * health it is killed with a pooled death particle and counted. On first entry an enemy has a one
 * in five chance to be bubbled instead. A bubbled enemy is spared that damage, lifted and spun by
 * FloatUp for three seconds, and killed at the top unless it has already died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleProjectile : MonoBehaviour {

	GlobalScript GlobalScriptComponent;
	GameObject GlobalScript;
	
	/// <summary>
	/// Tower object that carries the Bubblegun and TowerMain components read here. It must be
	/// assigned before Start runs.
	/// </summary>
	public GameObject build;

	Bubblegun BubblegunComponent;

	float OriginalSpeed;

	Vector3 EnemyIceSize;

	// Use this for initialization
	void Start () {
		BubblegunComponent = build.GetComponent<Bubblegun>();
		
		GlobalScript = GameObject.FindWithTag("GlobalScript");
		GlobalScriptComponent = GlobalScript.GetComponent<GlobalScript>();
	}

	/// <summary>
	/// Runs over frames after OnTriggerEnter. The enemy's bubbled flag, set before this starts,
	/// keeps OnTriggerStay from damaging the enemy meanwhile.
	/// </summary>
	IEnumerator FloatUp (GameObject enemy) {

		enemy.GetComponent<Enemy>().shadow.SetActive(false);

		GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.EnemyOhh, 0.6f);
		GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.BubblePop, 0.6f);


		GameObject EnemyBubble = Instantiate(BubblegunComponent.Bubble, enemy.transform.position, Quaternion.identity);
		EnemyBubble.SetActive(true);
		// Parented to the enemy's first child so the bubble rises and spins along with the model.
		EnemyBubble.transform.parent = enemy.transform.GetChild(0).transform;

		float speed = 3f;

		float t = 0;
		// t counts frame time from 0 to 3 seconds. At t = 1.5 the height is 0.22 + 3.78 × 0.5 =
		// 2.11 and the spin is 360 degrees; at the end it nears height 4 and two full turns.
		while (speed > t)
		{
			if (enemy.tag != "enemyDead")
			{
				enemy.transform.position = new Vector3 (enemy.transform.position.x, Mathf.Lerp(0.22f, 4f, t / speed), enemy.transform.position.z);
                enemy.transform.GetChild(0).rotation = Quaternion.Euler(enemy.transform.eulerAngles.x, enemy.transform.eulerAngles.y, Mathf.Lerp(0, 720, t / speed));
			}
			else
			{
				// An enemy already tagged dead ends the coroutine here, skipping every kill step
				// below.
				yield break;
			}
            t += Time.deltaTime;
			yield return null;
		}

		if (enemy.tag != "enemyDead")
		{


        GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.BubblePop2, 0.6f);

		// Only a particle still tagged as active is reused, and it is retagged so later searches
		// by that tag pass it over. If none is found, no particle is shown.
		GameObject DeathParticle = GameObject.FindWithTag("EnemyBubbleDeathParticleActive");

			if (DeathParticle != null)
			{
				DeathParticle.transform.position = enemy.gameObject.transform.position;
				DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
				DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);

				DeathParticle.gameObject.tag = "EnemyBubbleDeathParticle";
			DeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
			}
		
		enemy.gameObject.GetComponent<Enemy>().alive = false;
		enemy.gameObject.GetComponent<Enemy>().tag = "enemyDead";
		enemy.GetComponent<Enemy>().shadow.SetActive(true);
		Destroy(EnemyBubble);

		int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
		EnemiesKilled += 1;
		PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled);
		enemy.GetComponent<Enemy>().EnemyKill();
		}
        yield break;
	}	
	void OnTriggerEnter (Collider collision) {
	if (collision.gameObject.tag == "enemy" && !collision.GetComponent<Enemy>().air) { 
			// Random.Range with ints excludes the upper bound, so values 0 to 4 are drawn and the
			// match on 2 happens one time in five.
			int RandomNum = Random.Range(0, 5);
			if (RandomNum == 2)
			{
				collision.gameObject.GetComponent<Enemy>().bubbled = true;
				StartCoroutine(FloatUp(collision.gameObject));
			}
		}
	}
	void OnTriggerStay (Collider collision) {
        if (BubblegunComponent.active)
        {
            // The tag changes to enemyDead at death, so a killed enemy fails this check on later
            // steps.
            if (collision.gameObject.tag == "enemy" && !collision.GetComponent<Enemy>().air && !collision.gameObject.GetComponent<Enemy>().bubbled)
            {
                collision.gameObject.GetComponent<Enemy>().health -= BubblegunComponent.Damage;
                collision.gameObject.GetComponent<Enemy>().HealthBar.value -= BubblegunComponent.Damage;

                // Health is shown rounded, so 12.6 displays as 13.
                int EnemyHealth = Mathf.RoundToInt(collision.gameObject.GetComponent<Enemy>().health);
                collision.gameObject.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = EnemyHealth.ToString();

                if (collision.gameObject.GetComponent<Enemy>().health <= 0f)
                {

                    build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1);

                    GameObject DeathParticle = GameObject.FindWithTag("EnemyDeathParticleActive");

                    if (DeathParticle != null)
                    {
                        DeathParticle.transform.position = collision.gameObject.transform.position;
                        DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                        DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                        DeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                        DeathParticle.tag = "EnemyDeathParticle";
                    }

                    collision.gameObject.GetComponent<Enemy>().alive = false;
                    collision.gameObject.GetComponent<Enemy>().tag = "enemyDead";

                    int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
                    EnemiesKilled += 1;
                    PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled);
                    collision.gameObject.GetComponent<Enemy>().EnemyKill();

                }
            }
        }
	}
}
