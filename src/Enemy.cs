using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    /////////////////////// ENEMY ////////////////////////

    public bool air;                                 // Flying enemy
    public bool alive;                               // Alive and walking
    public bool bubbled;                             // Caught in a bubble
    public bool isFrozen;                            // Slowed by a freezer
    public bool frozen;                              // Freeze sequence running
    public float speed;                              // Speed, units a second
    public float OriginalSpeed;                      // Speed when not frozen
    public float health;                             // Health
    public float OriginalHealth;                     // Health at spawn
    public float FrozenTime;                         // Freeze time left
    public float FrozenSpeed;                        // Speed while frozen
    public float distance;                           // Distance left to the tree
    public int direction;                            // Walking direction
    public int EnemyPlace;                           // Place in the wave
    public Slider HealthBar;                         // Health bar
    public GameObject EnemyCanvas;                   // Canvas, child 0 holds the health text
    public GameObject IceBox;                        // Ice shown while frozen
    public GameObject shadow;                        // Shadow

    Coroutine UnfreezeRoutine;

    void Update()
    {
        //Walk the track to the tree
        if (alive && !bubbled)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            distance -= speed * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        //Turn where the track turns
        if (collision.GetComponent<TrackPoint>())
        {
            transform.rotation = Quaternion.Euler(0, collision.GetComponent<TrackPoint>().RotationDirection, 0);
        }
    }

    /// <summary>
    /// Freeze the enemy, keeping the speed it gets back when the freeze runs out.
    /// </summary>
    public IEnumerator freezeEnemy(GameObject enemy, float originalSpeed)
    {
        enemy.GetComponent<Enemy>().frozen = true;
        enemy.GetComponent<Enemy>().OriginalSpeed = originalSpeed;
        yield return null;
    }

    /// <summary>
    /// Start counting down FrozenTime.
    /// </summary>
    public void UnfreezeEnemy()
    {
        UnfreezeRoutine = StartCoroutine(Unfreeze());
    }

    /// <summary>
    /// Stop the count, so a new freeze can restart it with the time added.
    /// </summary>
    public void StopUnfreezeEnemy()
    {
        if (UnfreezeRoutine != null)
        {
            StopCoroutine(UnfreezeRoutine);
        }
    }

    IEnumerator Unfreeze()
    {
        while (FrozenTime > 0)
        {
            //A paused wave holds the count
            if (PlayerPrefs.GetInt("PauseWave") == 0)
            {
                FrozenTime -= Time.deltaTime;
            }
            yield return null;
        }

        //Thawed: own speed back, unless the game ended meanwhile
        FrozenTime = 0;
        if (tag == "enemy")
        {
            speed = OriginalSpeed;
        }
        isFrozen = false;
        frozen = false;
        IceBox.SetActive(false);
    }

    /// <summary>
    /// Take the enemy out of play: a pool enemy is hidden and goes back to the pool, an air enemy is destroyed.
    /// </summary>
    public void EnemyKill()
    {
        EnemyWaves EnemyWavesComponent = GameObject.FindWithTag("GlobalScript").GetComponent<GlobalScript>().EnemyWaves.GetComponent<EnemyWaves>();

        if (EnemyWavesComponent.EnemyPoolObjects.Contains(gameObject))
        {
            gameObject.SetActive(false);
            EnemyWavesComponent.DeadEnemyObjects.Add(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
