using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a pooled death effect. About 0.7 seconds after StartSetTag, it hides its container and
/// retags itself with an "Active" tag, which is the tag FlamethrowerProjectile searches for to
/// reuse a free effect.
/// </summary>
public class EnemyDeathParticle : MonoBehaviour
{
	public bool active;

	public GameObject shadow;
	public GameObject container;
	public float DelayTime;

	void Start()
	{

	}

	public void StartSetTag ()
	{
		StartCoroutine(SetTag());
	}

	private IEnumerator SetTag ()
	{
		while (DelayTime < 0.7f)
		{
			DelayTime += Time.deltaTime;
			yield return null;
		}
		if (tag == "EnemyDeathParticle")
			tag = "EnemyDeathParticleActive";
		if (tag == "EnemyBubbleDeathParticle")
			tag = "EnemyBubbleDeathParticleActive";
		if (tag == "AirDeathParticle")
			tag = "AirDeathParticleActive";

		container.SetActive(false);
		// Reset so the next StartSetTag waits the full delay again.
		DelayTime = 0f;
		yield return null;
	}
}
