/*
 * Drives one missile launched by a tower. Until fired is set it sits on the tower's fire point.
 * After that it homes on the tower's current target, and when it touches an enemy it applies the
 * tower's damage and rewards. The build object supplies every setting, such as speed, damage and
 * the blast effect. It also supplies the Targeter whose target and enemy lists the hit handler
 * edits. Start must run with build assigned, since it caches components from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MissileProjectile : MonoBehaviour {
	/// <summary>
	/// Set from outside. While false, Update keeps the missile pinned to the fire point, and a kill
	/// resets it to false.
	/// </summary>
	public bool fired;
	/// <summary>
	/// Set true on any enemy hit or when the target object is deactivated; this class never clears
	/// it.
	/// </summary>
	public bool impact;
    public GameObject build;
    public GameObject target;
    public GameObject targetlook;
    int TotalMoney;
    private AudioSource AudioComponent;
    private Missile MissileComponent;
    private Targeter TargetComponent;
    private TowerCoins TowerCoinsComponent;
    private Text CoinsCollectText;
	// Use this for initialization
	void Start () {
        gameObject.AddComponent<AudioSource>();
        AudioComponent = GetComponent<AudioSource>();
        MissileComponent = build.GetComponent<Missile>();
		TargetComponent = build.GetComponent<Targeter> ();
        TowerCoinsComponent = build.GetComponent<TowerCoins>();
        CoinsCollectText=TowerCoinsComponent.CoinsCollect.transform.GetChild(1).GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		if(fired==false)
        {
            SetProjectileToFirePoint();
        }
		if (fired == true) {
            FireProjectile();
		}
		// A deactivated target is dropped so the next FireProjectile call can pick up the
		// Targeter's new target, and impact is raised as if the missile had struck.
		if(target && !target.active)
		{
			target = null;
			impact = true;
		}
	}
    private void SetProjectileToFirePoint()
    {
        transform.position = build.transform.GetComponent<Missile>().FirePoint.transform.position;
    }
    private void FireProjectile()
    {
		// A target is picked only when none is held. An air enemy is aimed at through its first
		// child, and the missile always steers at the chosen object's first child, so an air enemy
		// is tracked through its grandchild.
		if (!target&&TargetComponent.TheTarget) {
			if (TargetComponent.TheTarget.GetComponent<Enemy>().air) {
				target = TargetComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
			} else {
				target = TargetComponent.TheTarget.gameObject;
			}
				targetlook = target.gameObject.transform.GetChild (0).gameObject;
		}
	
				if(target)
				{
                    transform.LookAt(targetlook.transform.position);
                    // MoveTowards caps each step at FireSpeed × deltaTime without overshooting;
                    // for example, speed 20 at 50 fps moves 0.4 units per frame.
                    transform.position = Vector3.MoveTowards(transform.position, targetlook.transform.position, MissileComponent.FireSpeed * Time.deltaTime);
                }
			
    }
	void OnTriggerEnter (Collider collision)
	{
		// Only colliders tagged enemy react; all others are ignored.
		if (collision.gameObject.tag == "enemy")
		{
            GameObject Blast = MissileComponent.Blast;
            if (build.GetComponent<Missile>().Blast)
			{
                // Toggling the shared blast object off and on restarts its effect at the new spot;
                // for air enemies it is placed one unit above the collider.
                Blast.SetActive(false);
                Blast.SetActive(true);
                if (collision.gameObject.GetComponent<Enemy>().air==false) {
                    Blast.transform.position = collision.transform.position;
                } 
                else 
                {
                    Blast.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.transform.position.y+1, collision.transform.position.z);
                }
			}
            // Damage is subtracted separately from the stored health and from the health bar
            // value.
            collision.gameObject.GetComponent<Enemy>().health -= MissileComponent.damage;
            collision.gameObject.GetComponent<Enemy>().HealthBar.value -= MissileComponent.damage;
            if (collision.gameObject.GetComponent<Enemy>().air == false)
            {
                // Ground enemies show their remaining health as rounded text; for example, 7.6
                // left shows 8.
                int health=Mathf.RoundToInt(collision.gameObject.GetComponent<Enemy>().health);
                collision.gameObject.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = health.ToString();
            }
			// On a kill, the death sound plays and a pooled death particle is placed. The enemy is
			// marked dead and the saved kill counter goes up. The enemy is then cleared from the
			// Targeter's lists and current target before EnemyKill runs.
			if(collision.gameObject.GetComponent<Enemy>().health<=0)
			{
				build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(build.GetComponent<TowerMain>().GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1);
                if (!collision.gameObject.GetComponent<Enemy>().air)
                {
                    // A particle is used only if one still carries the active tag, and retagging
                    // it stops the next FindWithTag from returning the same one. If none is found,
                    // no particle plays.
                    GameObject EnemyDeathParticle = GameObject.FindWithTag("EnemyDeathParticleActive");
                    if (EnemyDeathParticle != null)
                    {
                        EnemyDeathParticle.transform.position = collision.gameObject.transform.position;
                        EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                        EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                        EnemyDeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                        EnemyDeathParticle.tag = "EnemyDeathParticle";
                    }
                }
                else
                {
                    GameObject AirDeathParticle = GameObject.FindWithTag("AirDeathParticleActive");
                    if (AirDeathParticle!=null)
                    {
                        AirDeathParticle.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.transform.position.y+1, collision.transform.position.z);
                        AirDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                        AirDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                        AirDeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                        AirDeathParticle.tag = "AirDeathParticle";
                    }
                }
				collision.GetComponent<Enemy> ().alive = false;
                collision.GetComponent<Enemy>().tag = "enemyDead";
                int enemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
                PlayerPrefs.SetInt("EnemiesKilled", enemiesKilled + 1);
				// Resetting fired sends Update back to pinning the missile at the fire point.
				fired = false;
				TargetComponent.badguys.Remove(collision.gameObject);
	            TargetComponent.airenemies.Remove(collision.gameObject);
				build.GetComponent<Targeter> ().TheTarget = null;
				collision.gameObject.GetComponent<Enemy>().EnemyKill();
			}
            // Every hit, not only a kill, adds 2 to the money total, while the round-earnings
            // counter goes up by 1.
            GameObject.FindWithTag("Money").GetComponent<Money>().AddMoney(2);
            int roundMoneyEarned = PlayerPrefs.GetInt("RoundMoneyEarned");
            roundMoneyEarned = roundMoneyEarned + 1;
            PlayerPrefs.SetInt("RoundMoneyEarned", roundMoneyEarned);
			impact = true;
		}

	}


}
