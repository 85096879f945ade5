/*
 * Keeps a tower's lists of ground and air enemies inside its trigger collider and picks one of
 * them as TheTarget for other components, such as SuperTurret, to aim at. OnTriggerEnter adds
 * living enemies, and OnTriggerExit and Update remove ones that leave or go inactive. A coroutine
 * started in Start re-evaluates TheTarget every frame. Whenever any air enemy is listed, air takes
 * priority when a new target is chosen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Targeter : MonoBehaviour {

    /// <summary>
    /// Ordered by Enemy.distance only near the front, because newcomers are compared against the
    /// first two entries only. Beyond index 1 the order is arrival order.
    /// </summary>
    public List<GameObject> badguys = new List<GameObject>();
    public List<GameObject> airenemies = new List<GameObject>();
    List<int> health = new List<int>();
    public bool active;
    public GameObject TheTarget;
    SuperTurret Turret;
    turret Turret2;
    public bool StandardAI;
    public bool FinisherAI;
	// Use this for initialization
	void Start () {
        StartCoroutine(SetTarget());
    }


    void Update()
    {
        if (badguys.Count > 0)
        {
            // Iterates over a copy because removing from the list during foreach would break the
            // enumerator.
            foreach (GameObject badguy in badguys.ToArray())
            {
                //only keep in enemies being tracked the active ones
                if (badguy.active == false)
                {
                    badguys.Remove(badguy);
                    if (TheTarget == badguy)
                    {
                        TheTarget = null;
                    }
                }
            }


        }

        // The air list also drops entries whose object has been destroyed.
        airenemies.RemoveAll(item => item == null || item.active == false);
    }

    void OnTriggerEnter(Collider collision)
    {
        if (active)
        {
            if (collision.gameObject.tag == "enemy")
            {
                if (collision.gameObject.GetComponent<Enemy>().air == false && collision.GetComponent<Enemy>().alive == true)
                {
                    // Example: for distances [3, 7, 9], a newcomer at 5 is inserted at index 1,
                    // giving [3, 5, 7, 9]. A newcomer at 2 goes to the front and clears TheTarget
                    // so SetTarget picks it. With zero or one entries the newcomer is appended
                    // without comparing, so [3] plus 2 becomes [3, 2].
                    if (badguys.Count > 1)
                    {
                        if (collision.GetComponent<Enemy>().distance < badguys[0].GetComponent<Enemy>().distance)
                        {
                            if (TheTarget)
                            {
                                TheTarget = null;
                            }

                            badguys.Insert(0, collision.gameObject);
                        }
                        else if (collision.GetComponent<Enemy>().distance < badguys[1].GetComponent<Enemy>().distance)
                        {
                            badguys.Insert(1, collision.gameObject);
                        }
                        else
                        {
                            badguys.Add(collision.gameObject);
                        }
                    }
                    else
                    {
                        badguys.Add(collision.gameObject);
                    }
                }
            }

            //turret towers dont target air at the beginning, then when acquired change with towerperks
            if (!GetComponent<TowerPerks>().Air)
            {
                if (!GetComponent<turret>() && !GetComponent<SuperTurret>())
                {
                    if (collision.gameObject.tag == "enemy")
                    {
                        if (collision.gameObject.GetComponent<Enemy>().air && collision.GetComponent<Enemy>().alive == true)
                        {
                            airenemies.Add(collision.gameObject);
                        }
                    }
                }
            }
            else
            {
                if (collision.gameObject.tag == "enemy")
                {
                    if (collision.gameObject.GetComponent<Enemy>().air && collision.GetComponent<Enemy>().alive == true)
                    {
                        airenemies.Add(collision.gameObject);
                    }
                }
            }
        }
    }

    IEnumerator SetTarget()
    {

        while (true)
        {
            if (badguys.Count > 0 || airenemies.Count > 0)
            {
                //accounting for lost targets
                if (TheTarget)
                {
                    if (!TheTarget.active)
                    {
                        TheTarget = null;
                    }
                }
                

                if (!TheTarget)
                {
                    if (badguys.Count != 0 && airenemies.Count == 0)
                    {
                        TheTarget = badguys[0].gameObject;
                    }

                    if (badguys.Count == 0 && airenemies.Count != 0)
                    {
                        TheTarget = airenemies[0].gameObject;
                    }

                    if (badguys.Count != 0 && airenemies.Count != 0)
                    {
                        TheTarget = airenemies[0].gameObject;
                    }
                }
                else if (GetComponent<Laser>())
                {
                    if (badguys.Count != 0 && airenemies.Count != 0 && TheTarget == badguys[0].gameObject)
                    {
                        TheTarget = null;
                    }
                }
                
            }
            // Yields once per frame; the loop runs for the lifetime of the component.
            yield return null;
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (active)
        {
            //remove Object from list
            if (collision.gameObject.tag == "enemy" || collision.gameObject.tag == "enemyDead")
            {
                badguys.Remove(collision.gameObject);
                airenemies.Remove(collision.gameObject);
                if (TheTarget == collision.gameObject)
                {
                    TheTarget = null;
                }
            }
        }
    }
}
