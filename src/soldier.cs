using UnityEngine;
using UnityEngine.UI;

public class soldier : MonoBehaviour
{
    /////////////////////// SOLDIER ////////////////////////

    public float speed = 1;                          // Speed, units a second (pause sets 0)
    public int damage = 50;                          // Damage to the enemy it meets
    public bool deploy;                              // Deployed, walking out
    public bool dead;                                // Fallen, waiting to be healed

    GlobalScript GlobalScriptComponent;
    Quaternion StartRotation;
    Vector2 TrackEnd;                                // Far end of the track, where the enemies come out

    void Start()
    {
        GlobalScriptComponent = GameObject.FindWithTag("GlobalScript").GetComponent<GlobalScript>();
        StartRotation = transform.rotation;
        TrackEnd = PlayerPrefs.GetString("map") == "mini_island" ? new Vector2(-2f, -15f) : new Vector2(9f, -4f);
    }

    void Update()
    {
        //Walk the track back towards the enemies
        if (deploy && !dead)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);

            //Met no enemy by the far end: fall as after a hit
            if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), TrackEnd) < 0.3f)
            {
                Fall();
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        //Turn where the track turns, the army's way
        if (deploy && collision.GetComponent<TrackPoint>())
        {
            transform.rotation = Quaternion.Euler(0, collision.GetComponent<TrackPoint>().ArmyRotationDirection, 0);
        }

        //Hit the first ground enemy met, then fall
        if (deploy && !dead && collision.gameObject.tag == "enemy" && !collision.GetComponent<Enemy>().air)
        {
            collision.gameObject.GetComponent<Enemy>().health -= damage;
            collision.gameObject.GetComponent<Enemy>().HealthBar.value -= damage;
            int Health = Mathf.RoundToInt(collision.gameObject.GetComponent<Enemy>().health);
            collision.gameObject.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = Health.ToString();

            if (collision.gameObject.GetComponent<Enemy>().health <= 0)
            {
                KillEnemy(collision.gameObject);
            }

            GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.SoldierImpactSound, 1f);
            Fall();
        }
    }

    // The kill steps the weapons use
    void KillEnemy(GameObject enemy)
    {
        GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1f);

        GameObject particle = GameObject.FindWithTag("EnemyDeathParticleActive");
        if (particle != null)
        {
            particle.transform.position = enemy.transform.position;
            particle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
            particle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
            particle.GetComponent<EnemyDeathParticle>().StartSetTag();
            particle.tag = "EnemyDeathParticle";
        }

        enemy.GetComponent<Enemy>().alive = false;
        enemy.GetComponent<Enemy>().tag = "enemyDead";

        int randomGems = Random.Range(0, 7);
        if (randomGems == 1)
        {
            GameObject Gem = Instantiate(GlobalScriptComponent.Gem, new Vector3(1f, 0.22f, 5), GlobalScriptComponent.Gem.transform.rotation);
            Gem.transform.position = new Vector3(enemy.transform.position.x, 0.52f, enemy.transform.position.z);
        }

        int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
        PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled + 1);
        enemy.GetComponent<Enemy>().EnemyKill();
    }

    // Fall: out of the way, still active so the army can heal it
    void Fall()
    {
        dead = true;
        deploy = false;
        tag = "soldierDead";
        transform.rotation = StartRotation;
        transform.position = new Vector3(transform.position.x, -10f, transform.position.z);
    }
}
