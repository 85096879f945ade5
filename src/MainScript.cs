/*
 * Does nothing: its only method, Start, has an empty body.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainScript : MonoBehaviour {

    void Start() 
    {      
    } 


   
}
