/*
 * Unity component that exposes a tower's damage, fire rate, range, level cap and sprite as
 * serialized Inspector fields.
 */
using UnityEngine;

public class TowerStats : MonoBehaviour
{
    public float Damage;
    public float FireRate;
    public float Range;
    public int MaxLevel;

    public Sprite TowerImage;




    private void Start()
    {

    }
}
