using UnityEngine;

public class BuildRange : MonoBehaviour
{
    /////////////////////// BUILD RANGE ////////////////////////

    public Color RangeColor;                         // Range colour

    void Update()
    {
        //Show the range disc in its colour
        GetComponent<Renderer>().material.color = RangeColor;
    }
}
