/*
 * Drives a tower that turns its mesh toward the target chosen by the Targeter on the same object
 * and fires from a small pool of reusable projectile objects. It also runs optional laser and
 * freezing-laser perks, drawn as Vectrosity lines. Each Update advances the fire cooldown and aims
 * and fires when a target exists. It then runs ResetTower, which sends any projectile whose impact
 * flag is set back to its fire point and clears its fired, impact and target fields; the
 * projectile component sets impact itself. With a second fire point the pools work in pairs
 * (Projectiles[i] with Projectiles2[i]), so both barrels fire and reset together. The perk methods
 * run after the normal fire logic in the same frame and repeat its aiming steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Vectrosity;

public class SuperTurret : MonoBehaviour
{
    public GameObject Sounds;
    public GameObject FirePoint;
    public GameObject FirePoint2;
    public GameObject TurretMesh;
    public GameObject Range;
    /// <summary>
    /// Two-slot pool for the first barrel. Index 0 stays active, and index 1 stays hidden until a
    /// shot is needed while slot 0 is still in flight. Start, FireTower and ResetTower index both
    /// slots directly, so both must be assigned.
    /// </summary>
    public GameObject[] Projectiles;
    /// <summary>
    /// Pool for the second barrel. It is read only when FirePoint2 is assigned and is paired index
    /// by index with Projectiles.
    /// </summary>
    public GameObject[] Projectiles2;
    public GameObject Blast;
    public int damage;
    public float FireSpeed;
    /// <summary>
    /// Seconds between shots. FireDelayTime counts up toward it and goes back to 0 on each shot.
    /// For example, with 0.5 at 60 fps there are about 30 frames between shots.
    /// </summary>
    public float FireDelay;
    public bool Freezer;
    public bool active;
    public float FireDelayTime;
    public AudioClip fire;
    public AudioClip UpgradeSound;
    AudioSource AudioComponent;

    /// <summary>
    /// Set true on each shot and cleared once no object in the scene carries the enemy tag.
    /// </summary>
    bool FirstFire;
    public GameObject TheTargetLook;
    Targeter TargeterComponent;
    TowerCoins TowerCoinsComponent;
    public Transform destination;
    /// <summary>
    /// Each line has a start point and an end point. Putting both at the fire point collapses the
    /// line to zero length, which is how the perks hide it when idle.
    /// </summary>
    public VectorLine Line;
    public VectorLine FreezeLine;
    public Color LaserColor;
    public Color FreezeLaserColor;


    /// <summary>
    /// linePoints backs Line and linePoints2 backs FreezeLine. Start gives each exactly two entries
    /// because the perks write points3[0] and points3[1].
    /// </summary>
    List<Vector3> linePoints = new List<Vector3>();
    public List<Vector3> linePoints2 = new List<Vector3>();
    public bool playAudio = true;

    //perks
    bool FreezeOnce;
    /// <summary>
    /// FreezeOnce marks that the current target has already been slowed. PreviousSpeed and
    /// PreviousTarget record what to restore when the target changes or is lost. Only one enemy's
    /// original speed is held at a time.
    /// </summary>
    float PreviousSpeed;
    GameObject PreviousTarget;

    void Start()
    {
        // Scales the range indicator on X and Z by the TowerMain range value and keeps Y at 1. A
        // range of 4 therefore makes it four times its model size across the ground.
        Range.transform.localScale = new Vector3(GetComponent<TowerMain>().range, 1f, GetComponent<TowerMain>().range);

        AudioComponent = GetComponent<AudioSource>();
        TargeterComponent = GetComponent<Targeter>();
        TowerCoinsComponent = GetComponent<TowerCoins>();

        //deactivating second projectile until it's fired
        if (Projectiles[1])
        {
            // Slot 1 starts hidden and becomes visible only in FireTower.
            Projectiles[1].SetActive(false);
        }
        // This if has no braces, so the Projectiles2 check runs only when FirePoint2 is assigned.
        // Single-barrel towers may therefore leave Projectiles2 empty.
        if(FirePoint2)
        if (Projectiles2[1])
        {
            Projectiles2[1].SetActive(false);
        }


        // Draw3DAuto keeps each line redrawn every frame, so later code only has to move the
        // points.
        VectorManager.useDraw3D = true;
        linePoints.Add(FirePoint.transform.position);
        linePoints.Add(FirePoint.transform.position);
        linePoints2.Add(FirePoint.transform.position);
        linePoints2.Add(FirePoint.transform.position);
        Line = new VectorLine("MyLine2", linePoints, null, 3, LineType.Continuous);
        Line.SetColor(LaserColor);
        Line.Draw3DAuto();

        FreezeLine = new VectorLine("MyLine3", linePoints2, null, 5, LineType.Continuous);
        FreezeLine.SetColor(FreezeLaserColor);
        FreezeLine.Draw3DAuto();

    }

    void Update()
    {

        // The timer stops growing once it reaches FireDelay. It can overshoot by up to one frame's
        // deltaTime.
        if (FireDelayTime < FireDelay)
        {
            FireDelayTime += Time.deltaTime;
        }

        if (active)
        {
            //only rotate and fires if there's a target
            if (GetComponent<Targeter>().TheTarget)
            {

                //lerping target look
                TheTargetLook = GetComponent<Targeter>().TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                var originalrotation = TurretMesh.transform.rotation;
                TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
                var finalrotation = TurretMesh.transform.rotation;
                TurretMesh.transform.rotation = Quaternion.Lerp(originalrotation, finalrotation, 20f * Time.deltaTime);

                //if target is in air
                if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air)
                {
                    Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                    AirLook.x = -15f;
                    TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
                }
                else
                {
                    Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                    GroundLook.x = 0;
                    TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
                }

                //fire
                if (FireDelayTime >= FireDelay)
                {
                    FireTower();
                    FirstFire = true;
                    FireDelayTime = 0f;
                }
                
            }

            // Runs every active frame, even with no target, so projectiles that have hit are
            // brought back without waiting for a new target.
            ResetTower();

            if (GameObject.FindWithTag("enemy") == null)
            {
                FirstFire = false;
            }

            //if acquired perks
            if (GetComponent<TowerPerks>().Laser)
            {
                LaserPerk();
            }

            if (GetComponent<TowerPerks>().FreezeLaser)
            {
                FreezeLaserPerk();
            }

        }

    }

    /// <summary>
    /// Uses the first free slot: slot 0 if its fired flag is false, otherwise slot 1, otherwise
    /// nothing. With two barrels, a pair is used only when both halves are free, and the fire clip
    /// plays once per pair.
    /// </summary>
    void FireTower()
    {
        if(FirePoint2 == false)
        { 
            // Slot 0 is not reactivated here because ResetTower never hides it; only slot 1 is
            // toggled.
            if (Projectiles[0].GetComponent<projectile>().fired == false)
            {
                AudioComponent.PlayOneShot(fire, 1.0F);
                Projectiles[0].transform.position = FirePoint.transform.position;
                Projectiles[0].GetComponent<projectile>().fired = true;
            }

            else if (Projectiles[1].GetComponent<projectile>().fired == false)
            {
                AudioComponent.PlayOneShot(fire, 1.0F);
                Projectiles[1].SetActive(true);
                Projectiles[1].transform.position = FirePoint.transform.position;
                Projectiles[1].GetComponent<projectile>().fired = true;
                
            }
        }
        else if (FirePoint2)
        {
            if (Projectiles[0].GetComponent<projectile>().fired == false && Projectiles2[0].GetComponent<projectile>().fired == false)
            {
                AudioComponent.PlayOneShot(fire, 1.0F);
                Projectiles[0].transform.position = FirePoint.transform.position;
                Projectiles2[0].transform.position = FirePoint2.transform.position;
                Projectiles[0].GetComponent<projectile>().fired = true;
                Projectiles2[0].GetComponent<projectile>().fired = true;
            }

            else if (Projectiles[1].GetComponent<projectile>().fired == false && Projectiles2[1].GetComponent<projectile>().fired == false)
            {
                Projectiles[1].SetActive(true);
                Projectiles2[1].SetActive(true);
                AudioComponent.PlayOneShot(fire, 1.0F);
                Projectiles[1].transform.position = FirePoint.transform.position;
                Projectiles2[1].transform.position = FirePoint2.transform.position;
                Projectiles[1].GetComponent<projectile>().fired = true;
                Projectiles2[1].GetComponent<projectile>().fired = true;

            }
        }
    }

    /// <summary>
    /// Reclaims projectiles after impact. With two barrels, an impact on either half resets both,
    /// so a pair always comes back together even if one projectile is still moving.
    /// </summary>
    void ResetTower()
    {
        if (FirePoint2 == false)
        {
            if (Projectiles[0].GetComponent<projectile>().impact == true)
            {
                Projectiles[0].transform.position = FirePoint.transform.position;
                Projectiles[0].GetComponent<projectile>().fired = false;
                Projectiles[0].GetComponent<projectile>().impact = false;
                Projectiles[0].GetComponent<projectile>().target = null;
            }

            if (Projectiles[1].GetComponent<projectile>().impact == true)
            {
                // Slot 1 is hidden again so it waits, inactive, until FireTower needs a second
                // shot.
                Projectiles[1].SetActive(false);
                Projectiles[1].transform.position = FirePoint.transform.position;
                Projectiles[1].GetComponent<projectile>().fired = false;
                Projectiles[1].GetComponent<projectile>().impact = false;
                Projectiles[1].GetComponent<projectile>().target = null;
            }
        }

        else if (FirePoint2)
        {
            if (Projectiles[0].GetComponent<projectile>().impact == true || Projectiles2[0].GetComponent<projectile>().impact == true)
            {
                Projectiles[0].transform.position = FirePoint.transform.position;
                Projectiles2[0].transform.position = FirePoint2.transform.position;
                Projectiles[0].GetComponent<projectile>().fired = false;
                Projectiles2[0].GetComponent<projectile>().fired = false;
                Projectiles[0].GetComponent<projectile>().impact = false;
                Projectiles2[0].GetComponent<projectile>().impact = false;
                Projectiles[0].GetComponent<projectile>().target = null;
                Projectiles2[0].GetComponent<projectile>().target = null;
            }

            if (Projectiles[1].GetComponent<projectile>().impact == true || Projectiles2[1].GetComponent<projectile>().impact == true)
            {
                Projectiles[1].SetActive(false);
                Projectiles2[1].SetActive(false);
                Projectiles[1].transform.position = FirePoint.transform.position;
                Projectiles2[1].transform.position = FirePoint2.transform.position;
                Projectiles[1].GetComponent<projectile>().fired = false;
                Projectiles2[1].GetComponent<projectile>().fired = false;
                Projectiles[1].GetComponent<projectile>().impact = false;
                Projectiles2[1].GetComponent<projectile>().impact = false;
                Projectiles[1].GetComponent<projectile>().target = null;
                Projectiles2[1].GetComponent<projectile>().target = null;
            }
        }

    }

    /// <summary>
    /// Damage is applied per frame, not per second. Each frame with a target removes 10 from both
    /// the health value and the health bar, so the damage rate follows the frame rate. For example,
    /// an enemy with 95 health reaches -5 on the tenth frame and dies in that frame.
    /// </summary>
    void LaserPerk()
    {
        //continual shooting at the active enemy, damaging it every frame

        if (GetComponent<Targeter>().TheTarget)
        {
            TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
            var originalrotation = TurretMesh.transform.rotation;
            TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
            var finalrotation = TurretMesh.transform.rotation;
            TurretMesh.transform.rotation = Quaternion.Lerp(originalrotation, finalrotation, 20f * Time.deltaTime);

            //if target is in air
            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
            {
                Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                AirLook.x = -15f;
                TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
            }
            else
            {
                Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                GroundLook.x = 0;
                TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
            }

            
                // The start point is offset 0.1 units along world X from the fire point. The end
                // point is the inner aim child for air enemies and the first child for ground
                // ones.
                Line.points3[0] = new Vector3(FirePoint.transform.position.x - 0.1f, FirePoint.transform.position.y, FirePoint.transform.position.z);
                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                {
                    Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
                }
                else
                {
                    Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
                }
               

                TargeterComponent.TheTarget.GetComponent<Enemy>().health -= 10;
                TargeterComponent.TheTarget.GetComponent<Enemy>().HealthBar.value -= 10;
                // Only ground enemies get their canvas text updated, with health rounded to the
                // nearest whole number.
                if (!TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                {
                    int EnemyHealth = Mathf.RoundToInt(TargeterComponent.TheTarget.GetComponent<Enemy>().health);
                    TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = EnemyHealth.ToString();
                }

                if (TargeterComponent.TheTarget.GetComponent<Enemy>().health <= 0)
                {
                    if (!TargeterComponent.TheTarget.GetComponent<Enemy>().air)
                    {

                        // Death effects are pooled by tag. Finding one tagged as active, moving
                        // it, restarting its container by switching it off and on, resetting
                        // DelayTime and retagging it means the next FindWithTag returns a
                        // different pooled effect. If none carries the tag, the enemy still dies,
                        // just without an effect.
                        GameObject EnemyDeathparticle = GameObject.FindWithTag("EnemyDeathParticleActive");

                        if (EnemyDeathparticle != null)
                        {
                            EnemyDeathparticle.transform.position = TargeterComponent.TheTarget.transform.position;

                            if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air)
                            {
                                EnemyDeathparticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x,
                                                                                        GetComponent<Targeter>().TheTarget.transform.position.y + 1,
                                                                                        GetComponent<Targeter>().TheTarget.transform.position.z);
                            }

                            EnemyDeathparticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                            EnemyDeathparticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                            EnemyDeathparticle.GetComponent<EnemyDeathParticle>().DelayTime = 0f;
                            EnemyDeathparticle.tag = "EnemyDeathParticle";
                        }


                    }
                    else
                    {
                        GameObject AirDeathparticle = GameObject.FindWithTag("AirDeathParticleActive");

                        if (AirDeathparticle != null)
                        {
                            // For air enemies the effect ends up one unit above the enemy's
                            // position.
                            AirDeathparticle.transform.position = TargeterComponent.TheTarget.transform.position;

                            if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air)
                            {
                                AirDeathparticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x,
                                                                                        GetComponent<Targeter>().TheTarget.transform.position.y + 1,
                                                                                        GetComponent<Targeter>().TheTarget.transform.position.z);
                            }

                            AirDeathparticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                            AirDeathparticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                            AirDeathparticle.GetComponent<EnemyDeathParticle>().DelayTime = 0f;
                            AirDeathparticle.tag = "AirDeathParticle";
                        }
                    }

                    //kill off this enemy
                    TargeterComponent.TheTarget.GetComponent<Enemy>().alive = false;
                    TargeterComponent.TheTarget.GetComponent<Enemy>().tag = "enemyDead";

                    // Lifetime kill counter in PlayerPrefs. A missing key reads as 0, so the first
                    // kill stores 1.
                    int EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
                    PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled + 1);
                    TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyKill();

                    // Removes the enemy only from this tower's lists. Other towers clear it
                    // through their own Targeter Update or OnTriggerExit. Clearing TheTarget lets
                    // the next SetTarget pass choose a new target.
                    TargeterComponent.badguys.Remove(GetComponent<Targeter>().TheTarget);
                    TargeterComponent.airenemies.Remove(GetComponent<Targeter>().TheTarget);

                    TargeterComponent.TheTarget = null;
                }

            

        }
        else
        {
            // With no target the line collapses onto the fire point and disappears from view.
            Line.points3[0] = FirePoint.transform.position;
            Line.points3[1] = FirePoint.transform.position;
        }
        
    }

    /// <summary>
    /// Halves the target's speed once, when it is first locked on, and saves the original speed and
    /// target. When the target changes, the previous enemy's speed is restored and FreezeOnce is
    /// cleared. For example, speed 4 drops to 2 under the laser and returns to 4 when the tower
    /// switches target or loses it.
    /// </summary>
    void FreezeLaserPerk()
    {
        //active enemy, slowed down while the laser is on it

        if (GetComponent<Targeter>().TheTarget)
        {
           
            TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
            var originalrotation = TurretMesh.transform.rotation;
            TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
            var finalrotation = TurretMesh.transform.rotation;
            TurretMesh.transform.rotation = Quaternion.Lerp(originalrotation, finalrotation, 20f * Time.deltaTime);

            //if target is in air
            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
            {
                Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                AirLook.x = -15f;
                TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
            }
            else
            {
                Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                GroundLook.x = 0;
                TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
            }


            FreezeLine.points3[0] = FirePoint.transform.position;
            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air)
            {
               FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
            }
            else
            {
                FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
            }

            if (FreezeOnce == false)
            {
                FreezeOnce = true;
                PreviousSpeed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed;
                PreviousTarget = GetComponent<Targeter>().TheTarget;

                TargeterComponent.TheTarget.GetComponent<Enemy>().speed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed / 2f;
            }

            // This check comes after the freeze block. On the frame the target switches, the new
            // target is not slowed yet; FreezeOnce is cleared here and the new target is halved on
            // the next frame.
            if (PreviousTarget != GetComponent<Targeter>().TheTarget)
            {
                // The previous enemy may have been destroyed since it was saved. Unity's object
                // truth test returns false for destroyed objects, so the restore is skipped.
                if (PreviousTarget)
                {
                    PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
                }
                FreezeOnce = false;
            }
        }
        else
        {
            // PreviousTarget is not cleared here, so its saved speed is written back to it on
            // every frame without a target.
            if (PreviousTarget)
            {
                PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
            }
            FreezeOnce = false;

            FreezeLine.points3[0] = FirePoint.transform.position;
            FreezeLine.points3[1] = FirePoint.transform.position;
        }
    }
}
