/*
 * Aims a tower's turret at its current target and fires from a fixed pair of reusable missile
 * objects. Start caches sibling components and both missiles, sizes the range indicator and hides
 * the second missile. Each frame while active, Update turns the turret and both missiles toward
 * the target, pitches the turret for air enemies, and fires once the delay timer has run out.
 * ResetTower then returns any missile whose impact flag is set to the fire point. The missiles'
 * fired and impact flags are the shared state between firing and recycling.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
    public GameObject FirePoint;
    public GameObject TurretMesh;
    public GameObject Range;
    public GameObject[] Projectiles;
    public GameObject Blast;
    public int damage;
    public float FireSpeed;
    public float FireDelay;
    public bool playAudio = true;
    public bool active;
    public float FireDelayTime;
    public AudioClip fire;
    public AudioClip UpgradeSound;
    AudioSource AudioComponent;
    public GameObject TheTargetLook;
    TowerMain TowerMainComponent;
    Targeter TargeterComponent;
    Enemy EnemyComponent;
    TowerCoins TowerCoinsComponent;
    MissileProjectile Projectile;
    MissileProjectile Projectile2;
    Sounds SoundsComponent;

    void Start() {
        TargeterComponent = GetComponent<Targeter>();
        TowerCoinsComponent = GetComponent<TowerCoins>();
        TowerMainComponent = GetComponent<TowerMain>();
        // Projectiles must hold at least two entries. Both are cached once here and reused for
        // every shot.
        Projectile = Projectiles[0].GetComponent<MissileProjectile>();
        Projectile2 = Projectiles[1].GetComponent<MissileProjectile>();
        // Only X and Z scale with range. For example, a range of 5 gives a scale of (5, 1, 5).
        Range.transform.localScale = new Vector3(TowerMainComponent.range, 1, TowerMainComponent.range);
        AudioComponent = GetComponent<AudioSource>();
        // The second missile stays hidden while idle until FireTower launches it.
        if (Projectiles[1]) {
            Projectiles[1].SetActive(false);
        }
        SoundsComponent = GameObject.FindGameObjectWithTag("GlobalScript").GetComponent<GlobalScript>().SoundsComponent;
    }


    // Update is called once per frame
    void Update() {
        // The timer stops at FireDelay, so the tower fires as soon as a target comes.
        if (FireDelayTime < FireDelay) {
            FireDelayTime += Time.deltaTime;
        }
        if (active) {
            if (TargeterComponent.TheTarget) {
                TheTargetLook = TargeterComponent.TheTarget.gameObject.transform.GetChild(0).gameObject;
                Quaternion TempRot = TurretMesh.transform.rotation;
                // The look point uses the tower's own height, so the turret turns only around the
                // vertical axis.
                TurretMesh.transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
                Projectiles[0].transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
                Projectiles[1].transform.LookAt(new Vector3(TheTargetLook.transform.position.x, transform.position.y, TheTargetLook.transform.position.z));
                Quaternion TargetRot = TurretMesh.transform.rotation;
                // Blends from the old rotation toward the new one. At 60 fps the factor is about
                // 0.33, so the turret covers a third of the gap each frame. Above 0.05 s per frame
                // the factor exceeds 1 and Lerp clamps it to the target.
                TurretMesh.transform.rotation = Quaternion.Lerp(TempRot, TargetRot, 20 * Time.deltaTime);
                // Pitch is set after the blend: -15 degrees for air enemies, level otherwise.
                if (TargeterComponent.TheTarget.GetComponent<Enemy>().air) {
                    Vector3 temp = TurretMesh.transform.rotation.eulerAngles;
                    temp.x = -15;
                    TurretMesh.transform.rotation = Quaternion.Euler(temp);
                } else {
                    Vector3 temp = TurretMesh.transform.rotation.eulerAngles;
                    temp.x = 0;
                    TurretMesh.transform.rotation = Quaternion.Euler(temp);
                }
                if (FireDelayTime >= FireDelay) {
                    FireTower();
                    // The timer resets whether or not FireTower found a free missile.
                    FireDelayTime = 0;
                }
            }
            // Runs on every active frame, even without a target, so missiles that have landed are
            // still recycled.
            ResetTower();
        }
    }

    void FireTower() {
        // The first missile is preferred. The second is used only while the first is out, and if
        // both are out nothing is launched.
        if (!Projectile.fired) {
            if (SoundsComponent.WeaponSounds) {
                AudioComponent.PlayOneShot(fire, 1.0F);
            }
            Projectile.transform.position = FirePoint.transform.position;
            Projectile.fired = true;
        }
        else if (!Projectile2.fired) {
            if (SoundsComponent.WeaponSounds) {
                AudioComponent.PlayOneShot(fire, 1.0F);
            }
            // The second missile is re-enabled because it is hidden whenever it is idle.
            Projectile2.gameObject.SetActive(true);
            Projectile2.transform.position = FirePoint.transform.position;
            Projectile2.GetComponent<MissileProjectile>().fired = true;
        }
    }

    void ResetTower() {
        if (Projectile.impact) {
            // Clearing fired makes the missile available to FireTower again. Unlike the second,
            // the first missile stays visible at the fire point.
            Projectile.transform.position = FirePoint.transform.position;
            Projectile.fired = false;
            Projectile.impact = false;
            Projectile.target = null;
        }
        if (Projectile2.impact) {
            Projectile2.gameObject.SetActive(false);
            Projectile2.transform.position = FirePoint.transform.position;
            Projectile2.fired = false;
            Projectile2.impact = false;
            Projectile2.target = null;
        }
    }

}
