/*
 * Keeps the game's sound clips on one component and plays them through the AudioSource on the same
 * object. It also holds three on/off audio settings that persist in PlayerPrefs. Start reads each
 * setting once, and any stored value other than 1, including a missing key (which PlayerPrefs
 * reads as 0), counts as off. The Set methods flip the in-memory flag and write 1 or 0 back, so
 * the next Start sees the change.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    public AudioSource AudioComponent;
    public AudioClip CoinSound;
    public AudioClip BuildSound;
    public AudioClip UpgradeSound;
    public AudioClip DestroyBuildSound;
    public AudioClip BubbleAudio;
    public AudioClip EnemiesCleared;
    public AudioClip BeginNextWaveUISound;
    public AudioClip StartNextWaveUISound;
    public AudioClip Plop;
    public AudioClip ArmyDeploySound;
    public AudioClip SoldierImpactSound;
    public AudioClip EnemyDeathSound;
    public AudioClip FreezingSound;
    public AudioClip LaserSound;
    public AudioClip EnemyOhh;
    public AudioClip BubblePop;
    public AudioClip BubblePop2;
    public AudioClip BubblePop3;
    public AudioClip GemsCollect;
    public AudioClip MagicWand;
    public AudioClip Notification;

    //settings
    public bool BackgroundMusic;
    public bool EnemySounds;
    public bool WeaponSounds;

    void Start()
    {
        // Replaces any AudioSource assigned in the Inspector with the one on this GameObject, so
        // PlayMagicWand needs an AudioSource attached here.
        AudioComponent = GetComponent<AudioSource>();

        if(PlayerPrefs.GetInt("BackgroundMusic") == 1)
        {
            BackgroundMusic = true;                    
        }
        else
        {
            BackgroundMusic = false;
        }

        if (PlayerPrefs.GetInt("EnemySounds") == 1)
        {
            EnemySounds = true;
        }
        else
        {
            EnemySounds = false;
        }
            
        if (PlayerPrefs.GetInt("WeaponSounds") == 1)
        {
            WeaponSounds = true;            
        }
        else  
        {
            WeaponSounds= false;
        }
    }
    
    /// <summary>
    /// PlayOneShot layers the clip over whatever the source is already playing and leaves the
    /// source's own clip unchanged.
    /// </summary>
    public void PlayMagicWand()
    {
        AudioComponent.PlayOneShot(MagicWand);
    }

    /// <summary>
    /// Each call inverts the flag and saves it, so two calls in a row restore the starting state.
    /// Only the flag and the stored value change here; no audio is started or stopped by this
    /// method.
    /// </summary>
    public void SetBackgroundMusic()
    {        
            if (!BackgroundMusic)
            {
                BackgroundMusic = true;
                PlayerPrefs.SetInt("BackgroundMusic", 1);
            }                   
            else
            {
                BackgroundMusic = false;
                PlayerPrefs.SetInt("BackgroundMusic", 0);
            }
    }

    /// <summary>
    /// Same toggle-and-persist pattern as SetBackgroundMusic, under the EnemySounds key.
    /// </summary>
    public void SetEnemySounds()
    {
        if (!EnemySounds)
        {
            EnemySounds = true;
            PlayerPrefs.SetInt("EnemySounds", 1);
        }
        else
        {
            EnemySounds = false;
            PlayerPrefs.SetInt("EnemySounds", 0);
        }
    }

    /// <summary>
    /// Same toggle-and-persist pattern, under the WeaponSounds key.
    /// </summary>
    public void SetWeaponSounds()
    {
        if (!WeaponSounds)
        {
            WeaponSounds = true;
            PlayerPrefs.SetInt("WeaponSounds", 1);
        }
        else
        {
            WeaponSounds = false;
            PlayerPrefs.SetInt("WeaponSounds", 0);
        }
    }
}
