/*
 * Runs a laser tower while `active` is set. Each frame it aims the turret mesh at the Targeter's
 * current target, stretches a Vectrosity line from FirePoint to that target and subtracts
 * LaserDamage from the enemy's health and health bar. When health reaches zero it plays the death
 * effects, marks the enemy dead, credits the kill and clears the target, so the next frame
 * collapses the beam. Start must run before Update, because Update writes into Line's points. With
 * the FreezeLaser perk, a second, thicker line is drawn to the same target, which is slowed to
 * half speed until the tower switches or loses it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Timers;
using Vectrosity;

public class Laser : MonoBehaviour
{
    public GameObject TurretMesh;
    public GameObject Range;
    public GameObject TheTargetLook;

    public bool active;
    public float LaserDamage;
    public Transform FirePoint;
    public Transform destination;
    /// <summary>
    /// Built in Start with two points; Update moves points3[0] and points3[1] every frame, and
    /// Draw3DAuto redraws the line from them.
    /// </summary>
    public VectorLine Line;
    public VectorLine FreezeLine;
    Text CoinsCollectText;

    TowerMain TowerMainComponent;
    Targeter TargeterComponent;
    Enemy EnemyComponent;
    TowerCoins TowerCoinsComponent;

    private List<Vector3> linePoints = new List<Vector3>();
    private List<Vector3> linePoints2 = new List<Vector3>();
    /// <summary>
    /// Keeps the laser sound from repeating every frame on one target. It is cleared when the tower
    /// has no target or a death particle is placed.
    /// </summary>
    bool playOnce;
    public Color LaserColor;
    public Color FreezeLaserColor;
    /// <summary>
    /// Set once the current freeze target has been slowed, so its speed is halved a single time
    /// rather than every frame.
    /// </summary>
    bool FreezeOnce;
    /// <summary>
    /// Speed of PreviousTarget before halving, written back when the freeze moves to another target
    /// or the tower has none.
    /// </summary>
    float PreviousSpeed;
    GameObject PreviousTarget;
    int TotalMoney;
    Sounds SoundsComponent;

    void Start()
    {        
        TargeterComponent = GetComponent<Targeter>();
        TowerCoinsComponent = GetComponent<TowerCoins>();
        TowerMainComponent = GetComponent<TowerMain>();
        CoinsCollectText = TowerCoinsComponent.CoinsCollect.transform.GetChild(1).GetComponent<Text>();
        // Scales the range marker on x and z to TowerMain.range; for example, a range of 6 gives a
        // scale of (6, 5, 6).
        Range.transform.localScale = new Vector3(GetComponent<TowerMain>().range, 5, GetComponent<TowerMain>().range);
        // Set before the lines are created so that they draw as 3D geometry.
        VectorManager.useDraw3D = true;
        // Two identical points give a zero-length line until a target appears.
        linePoints.Add(FirePoint.position);
        linePoints.Add(FirePoint.position);
        Line = new VectorLine("MyLine", linePoints, null, 3, LineType.Continuous);
        Line.SetColor(LaserColor);
        Line.Draw3DAuto();
        if (GetComponent<TowerPerks>().FreezeLaser)
        {
            ActivateFreezeLaser();
        }
        SoundsComponent = GameObject.FindWithTag("GlobalScript").GetComponent<GlobalScript>().SoundsComponent;
    }

    public void ActivateFreezeLaser()
    {
        linePoints2.Add(FirePoint.transform.position);
        linePoints2.Add(FirePoint.transform.position);
        FreezeLine = new VectorLine("MyLine3", linePoints2, null, 10, LineType.Continuous);
        FreezeLine.SetColor(FreezeLaserColor);
        FreezeLine.Draw3DAuto();
    }

    void Update()
    {
        if (active == true)
        {
            if (GetComponent<Targeter>().TheTarget)
            {
                if (SoundsComponent.WeaponSounds && !playOnce)
                {
                    SoundsComponent.GetComponent<AudioSource>().PlayOneShot(TowerMainComponent.GlobalScriptComponent.SoundsComponent.LaserSound, 1f);
                    playOnce = true;
                }

                TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
                Quaternion OldRotate = TurretMesh.transform.rotation;
                // The look point takes the tower's own y, so LookAt only yaws the turret toward
                // the target.
                TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, this.transform.position.y, TheTargetLook.transform.position.z));
                Quaternion NewRotate = TurretMesh.transform.rotation;
                // Moves only part of the way toward the new heading each frame. At 60 fps the
                // factor is 20 × 0.0167 ≈ 0.33, a third of the remaining angle; at 20 fps or
                // slower it reaches 1 and the turret snaps.
                TurretMesh.transform.rotation = Quaternion.Lerp(OldRotate, NewRotate, 20 * Time.deltaTime);

                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air) //check angle for airplanes
                {
                    // Pitch is forced after the yaw blend: air targets tilt the mesh to -15
                    // degrees, and ground targets level it to 0.
                    Vector3 rotation = TurretMesh.transform.rotation.eulerAngles;
                    rotation.x = -15;
                    TurretMesh.transform.rotation = Quaternion.Euler(rotation);
                }
                else
                {
                    Vector3 rotation = TurretMesh.transform.rotation.eulerAngles;
                    rotation.x = 0;
                    TurretMesh.transform.rotation = Quaternion.Euler(rotation);
                }

                Line.points3[0] = FirePoint.position;
                // Air targets are aimed at the first child's own first child; ground targets are
                // aimed at the first child.
                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                {
                    Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
                }
                else
                { 
                    Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
                }
                

                //health bar and damage stuff
                TargeterComponent.TheTarget.GetComponent<Enemy>().health -= LaserDamage;
                TargeterComponent.TheTarget.GetComponent<Enemy>().HealthBar.value -= LaserDamage;
                int HealthBarNum = Mathf.RoundToInt(TargeterComponent.TheTarget.GetComponent<Enemy>().health);
                // The numeric health label is written for ground enemies only.
                if (!TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                {
                    TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = HealthBarNum.ToString();
                }
                

                if (TargeterComponent.TheTarget.GetComponent<Enemy>().health <= 0)
                {
                    TowerMainComponent.GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(TowerMainComponent.GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1f);

                    if (!TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                    {
                        // The particle is found by its "Active" tag and then retagged below, so a
                        // later kill cannot find this same object under that tag until it is
                        // tagged again. If none is found, no particle plays this kill.
                        GameObject EnemyDeathParticle = GameObject.FindGameObjectWithTag("EnemyDeathParticleActive");
                        if (EnemyDeathParticle != null)
                        {
                            playOnce = false;
                            EnemyDeathParticle.transform.position = TargeterComponent.TheTarget.transform.position;

                            if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air)
                            {
                                EnemyDeathParticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x, GetComponent<Targeter>().TheTarget.transform.position.y + 1f, GetComponent<Targeter>().TheTarget.transform.position.z);
                            }
                            // Turning the container off and then on enables it afresh, so its
                            // contents start again at the new position.
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                            EnemyDeathParticle.tag = "EnemyDeathParticle";
                        }
                    }
                    else
                    {
                        GameObject EnemyDeathParticle = GameObject.FindGameObjectWithTag("AirDeathParticleActive");
                        if (EnemyDeathParticle != null)
                        {
                            playOnce = false;
                            EnemyDeathParticle.transform.position = TargeterComponent.TheTarget.transform.position;

                            // For air kills the particle is lifted 1 unit above the target's
                            // position.
                            if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air)
                            {
                                EnemyDeathParticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x, GetComponent<Targeter>().TheTarget.transform.position.y + 1f, GetComponent<Targeter>().TheTarget.transform.position.z);
                            }
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                            EnemyDeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                            EnemyDeathParticle.tag = "AirDeathParticle";
                        }
                    }

                    // The enemy is marked dead and retagged before EnemyKill runs.
                    TargeterComponent.TheTarget.GetComponent<Enemy>().alive = false;
                    TargeterComponent.TheTarget.GetComponent<Enemy>().tag = "enemyDead";

                    // Adds one to the lifetime kill count stored in PlayerPrefs; a missing key
                    // reads as 0, so the first kill stores 1.
                    int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
                    PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled + 1);
                    GameObject.FindWithTag("Money").GetComponent<Money>().AddMoney(5);

                    // The integer overload returns 0 to 6, so a gem drops on one kill in seven.
                    int randomGetGem = Random.Range(0, 7);
                    if (randomGetGem == 1)
                    {
                        // The gem is created at a fixed point, then moved under the target at a
                        // height of 0.52.
                        GameObject gemTemp = Instantiate(TowerMainComponent.GlobalScriptComponent.Gem, new Vector3(1f, 0.22f, 5f), GetComponent<TowerMain>().GlobalScriptComponent.Gem.transform.rotation);
                        gemTemp.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x, 0.52f, TargeterComponent.TheTarget.transform.position.z);
                    }

                    TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyKill();
                    // The target is dropped from both Targeter lists and cleared, so the next
                    // frame takes the else branch and resets the beam.
                    TargeterComponent.badguys.Remove(GetComponent<Targeter>().TheTarget);
                    TargeterComponent.airenemies.Remove(GetComponent<Targeter>().TheTarget);
                    TargeterComponent.TheTarget = null;
                }
            }
            else
            {
                Line.points3[0] = FirePoint.position;
                Line.points3[1] = FirePoint.position;
                playOnce = false;
            }

            // Runs after any kill in this frame, so a target just cleared above reaches
            // FreezeLaserPerk's no-target branch and gets its speed back.
            if (GetComponent<TowerPerks>().FreezeLaser)
            {
                FreezeLaserPerk();
            }
        }
    }

    /// <summary>
    /// Keeps at most one enemy slowed at a time. The first frame with a target records its speed
    /// and halves it, for example 4 becomes 2. When the target changes, the old enemy gets back the
    /// stored speed and FreezeOnce clears, so the next frame halves the new target. With no target,
    /// the stored speed is written back and the freeze line collapses to FirePoint.
    /// </summary>
    private void FreezeLaserPerk()
    {
        if (GetComponent<Targeter>().TheTarget)
        {
            TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
            Quaternion OldRotate = TurretMesh.transform.rotation;
            TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, this.transform.position.y, TheTargetLook.transform.position.z));
            Quaternion NewRotate = TurretMesh.transform.rotation;
            TurretMesh.transform.rotation = Quaternion.Lerp(OldRotate, NewRotate, 20 * Time.deltaTime);

            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air) //check angle for airplanes
            {
                Vector3 rotation = TurretMesh.transform.rotation.eulerAngles;
                rotation.x = -15;
                TurretMesh.transform.rotation = Quaternion.Euler(rotation);
            }
            else
            {
                Vector3 rotation = TurretMesh.transform.rotation.eulerAngles;
                rotation.x = 0;
                TurretMesh.transform.rotation = Quaternion.Euler(rotation);
            }

            // The start is offset by 0.1 on x and -0.05 on y so that the freeze line does not sit
            // exactly on the main beam.
            FreezeLine.points3[0] = new Vector3(FirePoint.transform.position.x + 0.1f, FirePoint.transform.position.y - 0.05f, FirePoint.transform.position.z);
            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
            {
                FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
            }
            else
            {
                FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
            }


            if (!FreezeOnce)
            {
                FreezeOnce = true;
                PreviousSpeed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed;
                PreviousTarget = GetComponent<Targeter>().TheTarget.gameObject;
                TargeterComponent.TheTarget.GetComponent<Enemy>().speed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed / 2;
            }

            if (PreviousTarget != GetComponent<Targeter>().TheTarget)
            {
                if (PreviousTarget)PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
                FreezeOnce = false;
            }
        }
        else
        {
            if (PreviousTarget)PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
            FreezeOnce = false;
            FreezeLine.points3[0] = FirePoint.transform.position;
            FreezeLine.points3[1] = FirePoint.transform.position;
        }
    }
}
