using UnityEngine;

public class TrackPoint : MonoBehaviour
{
    /////////////////////// TRACK POINT ////////////////////////

    public float RotationDirection = 0;              // Rotate direction
    public bool anticlockwise = false;               // Anti clockwise boolean        
    public float ArmyRotationDirection;              // Army rotation direction


    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
       
    }
}
