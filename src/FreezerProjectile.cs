/*
 * Freezes a ground enemy moving at 0.5 or faster when it enters the trigger. It adds the Freezer's
 * FrozenTime, scales the enemy's speed by FreezeDamage, shows the ice box and starts the enemy's
 * freezeEnemy coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezerProjectile : MonoBehaviour {
	public GameObject build;
	Freezer FreezerComponent;
	float OriginalSpeed;
	Vector3 EnemyIceSize;

	void Start()
	{
		FreezerComponent = build.GetComponent<Freezer>();
	}

	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "enemy" && !collision.GetComponent<Enemy>().air && collision.gameObject.GetComponent<Enemy>().speed >= 0.5f)
		{
			collision.gameObject.GetComponent<Enemy>().isFrozen = true;
			collision.gameObject.GetComponent<Enemy>().StopUnfreezeEnemy();
			collision.gameObject.GetComponent<Enemy>().FrozenTime = collision.gameObject.GetComponent<Enemy>().FrozenTime + FreezerComponent.FrozenTime;
			OriginalSpeed = collision.gameObject.GetComponent<Enemy>().OriginalSpeed;
			// FreezeDamage acts as a speed multiplier, e.g. speed 2 with 0.5 gives 1, which is
			// then stored as FrozenSpeed.
			collision.gameObject.GetComponent<Enemy>().speed = collision.gameObject.GetComponent<Enemy>().speed * FreezerComponent.FreezeDamage;
			collision.gameObject.GetComponent<Enemy>().FrozenSpeed = collision.gameObject.GetComponent<Enemy>().speed;
			collision.gameObject.GetComponent<Enemy>().IceBox.SetActive(true);
			// The coroutine runs on this projectile's component, so it stops if this object is
			// disabled or destroyed.
			StartCoroutine(collision.gameObject.GetComponent<Enemy>().freezeEnemy(collision.gameObject, OriginalSpeed));
			collision.gameObject.GetComponent<Enemy>().UnfreezeEnemy();
		}
	}
}
