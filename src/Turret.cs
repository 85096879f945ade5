/*
 * Aims and fires a tower from a coroutine that loops once per frame while active is true, turning
 * TurretMesh toward the Targeter's current target. Firing reuses pooled projectile objects: each
 * fire point has a main projectile and a backup that is switched on only while the main one is
 * still flying, and ResetTower returns any projectile flagged as impacted. The Laser perk draws a
 * line to the target and deals damage every frame, handling the kill itself; the FreezeLaser perk
 * halves a ground target's speed until the target changes. Start caches the components every other
 * method reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Vectrosity;
using System.Collections.Generic;
using System;

public class turret : MonoBehaviour {

    #region public variables
    /// <summary>
    /// Muzzle that projectiles are placed at when fired and when reset, and the start point of both
    /// laser lines.
    /// </summary>
    public GameObject FirePoint;
    /// <summary>
    /// Optional second muzzle; when it is set, projectiles fire and reset in pairs from both
    /// points, and Projectiles2 must then hold two entries.
    /// </summary>
    public GameObject FirePoint2;
    public GameObject TurretMesh;
    public GameObject Range;
    /// <summary>
    /// Index 0 is the main projectile and index 1 the backup; Start reads both, so the array needs
    /// at least two entries.
    /// </summary>
    public GameObject[] Projectiles;
    /// <summary>
    /// Same layout as Projectiles, used only when FirePoint2 is set.
    /// </summary>
    public GameObject[] Projectiles2;
    public GameObject Blast;
    public int damage;
    public float FireSpeed;
    /// <summary>
    /// Seconds of accumulated frame time needed between shots; RunTower compares FireDelayTime
    /// against it.
    /// </summary>
    public float FireDelay;
    public bool Freezer;
    /// <summary>
    /// RunTower loops only while this is true; once it turns false the coroutine ends and
    /// RunTowerFunction must be called to start a new one.
    /// </summary>
    public bool active;
    /// <summary>
    /// Seconds counted toward FireDelay; it stops growing once it reaches FireDelay and is set back
    /// to zero after each firing attempt.
    /// </summary>
    public float FireDelayTime;
    public AudioClip fire;
    public AudioClip UpgradeSound;
    public bool playAudio = true;
    #endregion
    #region private variables
    private AudioSource AudioComponent;
    private bool FirstFire;
    /// <summary>
    /// First child of the current target; its x and z give the turret's aim point.
    /// </summary>
    public GameObject TheTargetLook;
    private TowerMain TowerMainComponent;
    private TowerCoins TowerCoinsComponent;
    private Targeter TargeterComponent;
    private Enemy EnemyComponent;
    /// <summary>
    /// Cached projectile components for Projectiles[0], Projectiles[1], Projectiles2[0] and
    /// Projectiles2[1]; the BU ones are the backups.
    /// </summary>
    private projectile ProjectileComponent;
    private projectile ProjectileComponentBU;
    private projectile ProjectileComponent2;
    private projectile ProjectileComponent2BU;
    public Transform destination;
    // Laser Perk
    public VectorLine Line;
    /// <summary>
    /// Line drawn by the FreezeLaser perk; like Line it has two points, the muzzle and the target,
    /// which collapse onto FirePoint while there is no target.
    /// </summary>
    public VectorLine FreezeLine;
    public Color LaserColor;
    public Color FreezeLaserColor;
    /// <summary>
    /// Starting points for the two lines; each list gets two entries in its Activate method, since
    /// the perk methods write to indices 0 and 1 of the line's points.
    /// </summary>
    private List<Vector3> linePoints = new List<Vector3>();
    private List<Vector3> linePoints2 = new List<Vector3>();
    /// <summary>
    /// True while the current freeze target has already been slowed, so its speed is halved once
    /// rather than every frame.
    /// </summary>
    private bool FreezeOnce;
    /// <summary>
    /// Speed the frozen target had before halving, written back to PreviousTarget when the freeze
    /// ends.
    /// </summary>
    private float PreviousSpeed;
    /// <summary>
    /// Enemy whose speed was halved, kept so its speed can be restored after the turret switches
    /// away.
    /// </summary>
    private GameObject PreviousTarget;
    #endregion
    private Sounds SoundsComponent;

    /// <summary>
    /// Caches components and starts the firing loop. The backups begin inactive and are switched on
    /// only when a shot needs them. The perk flags are read here to create the lines, so a perk
    /// turned on later needs its Activate method called first, since the perk methods write to the
    /// line every frame.
    /// </summary>
    void Start() 
    {
        // Scales the range indicator on x and z by TowerMain.range; for example a range of 4 gives
        // a scale of (4, 1, 4).
        Range.transform.localScale = new Vector3(GetComponent<TowerMain>().range, 1, GetComponent<TowerMain>().range);
        AudioComponent = GetComponent<AudioSource>();
        TowerMainComponent = GetComponent<TowerMain>();
        TargeterComponent = GetComponent<Targeter>();
        TowerCoinsComponent = GetComponent<TowerCoins>();
        ProjectileComponent = Projectiles[0].GetComponent<projectile>();
        ProjectileComponentBU = Projectiles[1].GetComponent<projectile>();
        // The second projectile pair is cached only for two-muzzle turrets.
        if(FirePoint2)
        {
            ProjectileComponent2 = Projectiles2[0].GetComponent<projectile>();
            ProjectileComponent2BU = Projectiles2[1].GetComponent<projectile>();
        }
        if(Projectiles[1])
        {
            Projectiles[1].SetActive(false);
        }
        if(FirePoint2 && Projectiles2[1])
        {
            Projectiles2[1].SetActive(false);
        }
        if(GetComponent<TowerPerks>().Laser)
        {
            ActivateLaser();
        }
        if(GetComponent<TowerPerks>().FreezeLaser)
        {
            ActivateFreezeLaser();
        }

        // Read after TowerMainComponent is cached; FireTower checks its WeaponSounds flag before
        // playing the fire clip.
        SoundsComponent = TowerMainComponent.GlobalScriptComponent.SoundsComponent;
        StartCoroutine(RunTower());
    }

    /// <summary>
    /// Creates the damage laser as a two-point continuous line, 3 wide, with both points on
    /// FirePoint so it has zero length until LaserPerk moves the far end to a target.
    /// </summary>
    public void ActivateLaser()
    {
        // Change default value
        VectorManager.useDraw3D = true;
        // Add points to match position where the turret projectile starts...
        linePoints.Add(FirePoint.transform.position);
        linePoints.Add(FirePoint.transform.position);

        Line = new VectorLine("MyLine2", linePoints, null, 3f, LineType.Continuous);
        
        // Will automatically use Draw3D since useDraw3D is set to true
        Line.SetColor(LaserColor);
        // With automatic 3D drawing, later changes to the line's points show without further draw
        // calls from this class.
        Line.Draw3DAuto();
    }

    /// <summary>
    /// Same as ActivateLaser but for the freeze line, 10 wide, in FreezeLaserColor.
    /// </summary>
    public void ActivateFreezeLaser()
    {
        // Change default value
        VectorManager.useDraw3D = true;
        // Add points to match position where the turret projectile starts...
        linePoints2.Add(FirePoint.transform.position);
        linePoints2.Add(FirePoint.transform.position);

        FreezeLine = new VectorLine("MyLine3", linePoints2, null, 10f, LineType.Continuous);
        
        // Will automatically use Draw3D since useDraw3D is set to true
        FreezeLine.SetColor(FreezeLaserColor);
        FreezeLine.Draw3DAuto();
    }

    /// <summary>
    /// Each call starts a separate RunTower loop; two loops running together would each add
    /// deltaTime to FireDelayTime and each fire every frame.
    /// </summary>
    public void RunTowerFunction()
    {
        StartCoroutine(RunTower());
    }
    /// <summary>
    /// Per-frame loop: advance the shot timer, aim and maybe fire at the current target, recycle
    /// impacted projectiles, then run whichever laser perks are on. Resetting runs every frame with
    /// or without a target, so projectiles that land after the target is lost still return to the
    /// muzzle.
    /// </summary>
    IEnumerator RunTower()
    { 
        while (active == true)
        {
            // The timer stops at FireDelay, so the tower fires as soon as a target comes.
            if(FireDelayTime < FireDelay)
            {
                FireDelayTime += Time.deltaTime;
            }
            // With no target the turret keeps its last rotation and the timer keeps counting up to
            // FireDelay.
            if (TargeterComponent.TheTarget != null)
            {
                // Targeter changes Target based on what the user has set

                // TheTargetLook is used here so the turrets dont look at a random spot it should look at
                TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
                // Look At is used to rotate the turret towards the target
                Quaternion StartRotation = TurretMesh.transform.rotation;
                // The aim point keeps the turret's own height, so LookAt turns only around the
                // vertical axis; pitch is set separately below.
                TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
                Quaternion stopRotation = TurretMesh.transform.rotation;
                // Lerp by 20 times deltaTime moves only part of the way each frame; at 60 frames
                // per second that is a third of the remaining angle, and a factor of 1 or more
                // snaps straight to the target because Lerp clamps it.
                TurretMesh.transform.rotation = Quaternion.Lerp(StartRotation, stopRotation, (20f * Time.deltaTime));

                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air == true)
                {
                    // if the target is in the air, we tad up the gunner so it points at it 
                    Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                    // Pitch is a fixed -15 degrees for air targets rather than computed from their
                    // height; ground targets get 0.
                    AirLook.x = -15;
                    TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
                }
                else
                {
                    Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                    GroundLook.x = 0;
                    TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
                }


                // Fires on the frame the timer reaches FireDelay; with FireDelay 0.5 at 60 frames
                // per second that is about every 30 frames. The timer is reset even when FireTower
                // finds no free projectile, so that shot waits a whole delay.
                if (FireDelayTime >= FireDelay)
                {                
                    // Run the FireTower() method
                    FireTower();
                    // Allow the ResetTower() method to run
                    FirstFire = true;
                    // Reset the fire delay so that we can make the next shot after the delay
                    FireDelayTime = 0;
                }
            }

            // Runs after firing, so a projectile fired this frame still has its impact flag clear
            // and is not pulled back.
            ResetTower();

            // Will keep at false until we spawn an enemy
            if (GameObject.FindWithTag("enemy") == null)
            {
                FirstFire = false;
            }

            // The perk flags are read every frame, so toggling one takes effect on the next frame
            // as long as its line exists.
            if(GetComponent<TowerPerks>().Laser == true)
            {
                LaserPerk();
            }
            if(GetComponent<TowerPerks>().FreezeLaser == true)
            {
                FreezeLaserPerk();
            }

            yield return null;
        }

		yield break;
    }
    /// <summary>
    /// Uses the main projectile if it is not in flight, else the backup; if both are in flight
    /// nothing fires. With two muzzles the pairs are used as units: both main projectiles must be
    /// free, otherwise both backups, so one busy projectile holds back its partner.
    /// </summary>
    void FireTower()
    {
        if (FirePoint2 == null)
        {
            if (ProjectileComponent.fired == false)
            {
                if(SoundsComponent.WeaponSounds == true)
                {
                    AudioComponent.PlayOneShot(fire, 1f);
                }
                // Firing is only placing the object on the muzzle and setting fired; this class
                // does not move it after that.
                ProjectileComponent.transform.position = FirePoint.transform.position;
                ProjectileComponent.fired = true;
            }
            else if (ProjectileComponentBU.fired == false)
            {
                if(SoundsComponent.WeaponSounds == true)
                {
                    AudioComponent.PlayOneShot(fire, 1f);
                }
                // The backup is switched on before it is placed, since ResetTower turns it off
                // after each impact.
                ProjectileComponentBU.gameObject.SetActive(true);
                ProjectileComponentBU.transform.position = FirePoint.transform.position;
                ProjectileComponentBU.GetComponent<projectile>().fired = true;
            }
        }
        else if (FirePoint2)
        {
            if (ProjectileComponent.GetComponent<projectile>().fired == false && ProjectileComponent2.GetComponent<projectile>().fired == false)
            {
                if(SoundsComponent.WeaponSounds == true)
                {
                    AudioComponent.PlayOneShot(fire, 1f);
                }
                ProjectileComponent.transform.position = FirePoint.transform.position;
                ProjectileComponent2.transform.position = FirePoint2.transform.position;
                ProjectileComponent.GetComponent<projectile>().fired = true;
                ProjectileComponent2.GetComponent<projectile>().fired = true;
            }
            else if (ProjectileComponentBU.GetComponent<projectile>().fired == false && ProjectileComponent2BU.GetComponent<projectile>().fired == false)
            {
                // Both backups are switched on together because ResetTower turns them off
                // together.
                ProjectileComponentBU.gameObject.SetActive(true);
                ProjectileComponent2BU.gameObject.SetActive(true);
                if(SoundsComponent.WeaponSounds == true)
                {
                    AudioComponent.PlayOneShot(fire, 1f);
                }
                ProjectileComponentBU.transform.position = FirePoint.transform.position;
                ProjectileComponent2BU.transform.position = FirePoint2.transform.position;
                ProjectileComponentBU.GetComponent<projectile>().fired = true;
                ProjectileComponent2BU.GetComponent<projectile>().fired = true;
            }
            
        }
    }
    /// <summary>
    /// Returns each projectile whose impact flag is set to its muzzle and clears fired, impact and
    /// target so FireTower can reuse it; backups are also switched off. With two muzzles an impact
    /// on either projectile of a pair resets both, keeping the pair in step for FireTower's paired
    /// check.
    /// </summary>
    void ResetTower()
    {
        if(FirePoint2 == null)
        {
            if (ProjectileComponent.GetComponent<projectile>().impact == true)
            {
                // useful if we want to recycle this projectile...
                ProjectileComponent.transform.position = FirePoint.transform.position;
                ProjectileComponent.GetComponent<projectile>().fired = false;
                ProjectileComponent.GetComponent<projectile>().impact = false;
                ProjectileComponent.GetComponent<projectile>().target = null;
            }
            if (ProjectileComponentBU.GetComponent<projectile>().impact == true)
            {
                // Switched off first so the backup is hidden while it is moved back to the muzzle.
                ProjectileComponentBU.gameObject.SetActive(false);
                ProjectileComponentBU.transform.position = FirePoint.transform.position;
                ProjectileComponentBU.GetComponent<projectile>().fired = false;
                ProjectileComponentBU.GetComponent<projectile>().impact = false;
                ProjectileComponentBU.GetComponent<projectile>().target = null;
            }
        }
        else if (FirePoint2)
        {
            // Either impact resets both, so a partner still in flight is pulled back too.
            if (ProjectileComponent.GetComponent<projectile>().impact == true || ProjectileComponent2.GetComponent<projectile>().impact == true)
            {
                // useful if we want to recycle this projectile...
                ProjectileComponent.transform.position = FirePoint.transform.position;
                ProjectileComponent2.transform.position = FirePoint2.transform.position;
                ProjectileComponent.GetComponent<projectile>().fired = false;
                ProjectileComponent2.GetComponent<projectile>().fired = false;
                ProjectileComponent.GetComponent<projectile>().impact = false;
                ProjectileComponent2.GetComponent<projectile>().impact = false;
                ProjectileComponent.GetComponent<projectile>().target = null;
                ProjectileComponent2.GetComponent<projectile>().target = null;
            }
            if (ProjectileComponentBU.GetComponent<projectile>().impact == true || ProjectileComponent2BU.GetComponent<projectile>().impact == true)
            {
                ProjectileComponentBU.gameObject.SetActive(false);
                ProjectileComponent2BU.gameObject.SetActive(false);
                ProjectileComponentBU.transform.position = FirePoint.transform.position;
                ProjectileComponent2BU.transform.position = FirePoint2.transform.position;
                ProjectileComponentBU.GetComponent<projectile>().fired = false;
                ProjectileComponent2BU.GetComponent<projectile>().fired = false;
                ProjectileComponentBU.GetComponent<projectile>().impact = false;
                ProjectileComponent2BU.GetComponent<projectile>().impact = false;
                ProjectileComponentBU.GetComponent<projectile>().target = null;
                ProjectileComponent2BU.GetComponent<projectile>().target = null;
            }
            
        }
    }
    /// <summary>
    /// Runs every frame the perk is on. It aims like RunTower, stretches the laser to the target
    /// and subtracts damage every frame, so damage grows with frame rate: level 2 at 60 frames per
    /// second removes 120 health a second. With no target the line collapses onto FirePoint.
    /// </summary>
    void LaserPerk()
    {
        if (GetComponent<Targeter>().TheTarget != null)
        {
            // Targeter changes Target based on what the user has set

            // TheTargetLook is used here so the turrets dont look at a random spot it should look at
            TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
            // Look At is used to rotate the turret towards the target
            Quaternion StartRotation = TurretMesh.transform.rotation;
            TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
            Quaternion stopRotation = TurretMesh.transform.rotation;
            TurretMesh.transform.rotation = Quaternion.Lerp(StartRotation, stopRotation, (20f * Time.deltaTime));

            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air == true)
            {
                // if the target is in the air, we tad up the gunner so it points at it 
                Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                AirLook.x = -15;
                TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
            }
            else
            {
                Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                GroundLook.x = 0;
                TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
            }

            // For updating the laser's points

            Line.points3[0] = new Vector3(FirePoint.transform.position.x - 0.1f, FirePoint.transform.position.y-.05f, FirePoint.transform.position.z);
            // The near end was set 0.1 left of and 0.05 below FirePoint in world space; the far
            // end uses the target's first child, or that child's own first child for air targets.
            if(TargeterComponent.TheTarget.GetComponent<Enemy>().air == true)
            {
                Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
            }
            else
            {
                Line.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
            }

            // Damage per frame by tower level: 1 at level 1, 2 at level 2, 3 above that; a level
            // below 1 deals nothing. The health bar slider drops by the same amount.
            if(TowerMainComponent.level == 1)
            {
                TargeterComponent.TheTarget.GetComponent<Enemy>().health -= 1f;
                TargeterComponent.TheTarget.GetComponent<Enemy>().HealthBar.value -= 1;
            }
            else if(TowerMainComponent.level == 2)
            {
                TargeterComponent.TheTarget.GetComponent<Enemy>().health -= 2f;
                TargeterComponent.TheTarget.GetComponent<Enemy>().HealthBar.value -= 2;
            }
            else if(TowerMainComponent.level > 2)
            {
                TargeterComponent.TheTarget.GetComponent<Enemy>().health -= 3f;
                TargeterComponent.TheTarget.GetComponent<Enemy>().HealthBar.value -= 3;
            }
            
            // The numeric health text is updated only for ground enemies.
            if(TargeterComponent.TheTarget.GetComponent<Enemy>().air == false)
            {
            // update the health bar
            int RoundedHealth = Mathf.RoundToInt(TargeterComponent.TheTarget.GetComponent<Enemy>().health);
            TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyCanvas.transform.GetChild(0).GetComponent<Text>().text = RoundedHealth.ToString();
            }

      
            // Kill handling: sound, particle, marking the enemy dead, counting the kill,
            // EnemyKill, and removal from the Targeter's lists. TheTarget is cleared last because
            // every step before it reads the enemy through it.
            if (TargeterComponent.TheTarget.GetComponent<Enemy>().health <= 0)
            {
                // Enemy died audio
                TowerMainComponent.GlobalScriptComponent.SoundsComponent.GetComponent<AudioSource>().PlayOneShot(TowerMainComponent.GlobalScriptComponent.SoundsComponent.EnemyDeathSound, 1f);


                // Laser's doesn't go through this script so we need to make it happen here
                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air == false)
                {
                    // A particle object tagged EnemyDeathParticleActive is taken from a pool: it
                    // is moved to the enemy, its container is switched off then on, and it is
                    // retagged so the next search for the active tag skips it. If none is found,
                    // no particle plays.
                    GameObject DeathParticle = GameObject.FindWithTag("EnemyDeathParticleActive");
                if (DeathParticle != null)
                {
                    DeathParticle.transform.position = TargeterComponent.TheTarget.transform.position;
                    if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air == true)
                    {
                        DeathParticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x, GetComponent<Targeter>().TheTarget.transform.position.y + 1, GetComponent<Targeter>().TheTarget.transform.position.z);
                    }
                    DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                    DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                    DeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                    DeathParticle.tag = "EnemyDeathParticle";
                }
                }
                else
                {
                    // is an air enemy
                    GameObject DeathParticle = GameObject.FindWithTag("AirDeathParticleActive");
                // Air kills draw from a separate pool tagged AirDeathParticleActive, and the
                // particle is raised 1 unit above the enemy.
                if (DeathParticle != null)
                {
                    DeathParticle.transform.position = TargeterComponent.TheTarget.transform.position;
                    if (GetComponent<Targeter>().TheTarget.GetComponent<Enemy>().air == true)
                    {
                        DeathParticle.transform.position = new Vector3(TargeterComponent.TheTarget.transform.position.x, GetComponent<Targeter>().TheTarget.transform.position.y + 1, GetComponent<Targeter>().TheTarget.transform.position.z);
                    }
                    DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(false);
                    DeathParticle.GetComponent<EnemyDeathParticle>().container.SetActive(true);
                    DeathParticle.GetComponent<EnemyDeathParticle>().StartSetTag();
                    DeathParticle.tag = "AirDeathParticle";
                }
                }

                // The dead tag keeps searches for the enemy tag, such as the one in RunTower, from
                // finding this enemy.
                TargeterComponent.TheTarget.GetComponent<Enemy>().alive = false;
                TargeterComponent.TheTarget.GetComponent<Enemy>().tag = "enemyDead";
                // Tell the player how many enemies they killed
                int EnemyCount = PlayerPrefs.GetInt("EnemiesKilled");
                // GetInt yields 0 for a key never set, so the first kill stores 1.
                PlayerPrefs.SetInt("EnemiesKilled", EnemyCount + 1);

                TargeterComponent.TheTarget.GetComponent<Enemy>().EnemyKill();
                // Targeter script will only remove cds at the start, but since enemies die on the track, we remove the enemy manually 
                TargeterComponent.badguys.Remove(GetComponent<Targeter>().TheTarget);
                // Removing from both lists covers ground and air enemies without checking which
                // kind it is.
                TargeterComponent.airenemies.Remove(GetComponent<Targeter>().TheTarget);
                // Clearing TheTarget stops further damage to the dead enemy until the Targeter
                // picks another.
                TargeterComponent.TheTarget = null;
            }
        }
        else
        {
            // With no target both ends sit on FirePoint, so the line has zero length.
            Line.points3[0] = FirePoint.transform.position;
            Line.points3[1] = FirePoint.transform.position;
        }
    }

    /// <summary>
    /// Slows ground targets only: while one is targeted the freeze line reaches it and its speed is
    /// halved once, with the old speed remembered. When the target changes, is lost or is airborne,
    /// that speed is written back to the previous target and the line collapses. For example a
    /// speed of 4 becomes 2 and returns to 4 once the turret looks away.
    /// </summary>
    void FreezeLaserPerk()
    {
        if (GetComponent<Targeter>().TheTarget != null && !TargeterComponent.TheTarget.GetComponent<Enemy>().air)
        {
            // Targeter changes Target based on what the user has set

            // TheTargetLook is used here so the turrets dont look at a random spot it should look at
            TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
            // Look At is used to rotate the turret towards the target
            Quaternion StartRotation = TurretMesh.transform.rotation;
            TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
            Quaternion stopRotation = TurretMesh.transform.rotation;
            TurretMesh.transform.rotation = Quaternion.Lerp(StartRotation, stopRotation, (20f * Time.deltaTime));

            if (TargeterComponent.TheTarget.GetComponent<Enemy>().air == true)
            {
                // if the target is in the air, we tad up the gunner so it points at it 
                Vector3 AirLook = TurretMesh.transform.rotation.eulerAngles;
                AirLook.x = -15;
                TurretMesh.transform.rotation = Quaternion.Euler(AirLook);
            }
            else
            {
                Vector3 GroundLook = TurretMesh.transform.rotation.eulerAngles;
                GroundLook.x = 0;
                TurretMesh.transform.rotation = Quaternion.Euler(GroundLook);
            }

            // For updating the laser's points
            FreezeLine.points3[0] = new Vector3(FirePoint.transform.position.x + 0.1f, FirePoint.transform.position.y-.05f, FirePoint.transform.position.z);
            // The near end was set 0.1 right of FirePoint, on the other side from the damage
            // laser's offset, so the two lines stay apart.
            if(TargeterComponent.TheTarget.GetComponent<Enemy>().air == true)
            {
                FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.GetChild(0).transform.position;
            }
            else
            {
                FreezeLine.points3[1] = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).transform.position;
            }

            // Without FreezeOnce the speed would be halved again every frame, for example 4, 2, 1,
            // 0.5.
            if(FreezeOnce == false)
            {
            FreezeOnce = true;
            PreviousSpeed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed;
            PreviousTarget = GetComponent<Targeter>().TheTarget.gameObject;
            TargeterComponent.TheTarget.GetComponent<Enemy>().speed = TargeterComponent.TheTarget.GetComponent<Enemy>().speed / 2;
            }


            // On a target switch the old enemy gets its speed back and FreezeOnce is cleared, so
            // the new target is halved on the next frame rather than this one.
            if(PreviousTarget != GetComponent<Targeter>().TheTarget)
            {
                // Unity's null check is false for a destroyed object, so a previous target that no
                // longer exists is skipped.
                if(PreviousTarget)
                {
                    PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
                }
                FreezeOnce = false;
            }
        }
        else
        {
            // Runs every frame without a valid target, so the stored speed is written back
            // repeatedly; FreezeOnce stays false until a ground target appears.
            if(PreviousTarget)
            {
                PreviousTarget.GetComponent<Enemy>().speed = PreviousSpeed;
            }
            FreezeOnce = false;
            FreezeLine.points3[0] = FirePoint.transform.position;
            FreezeLine.points3[1] = FirePoint.transform.position;
        }
    }
}
