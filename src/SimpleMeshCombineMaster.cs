/*
 * Holds one inspector flag, generateLightmapUV, on an otherwise empty component.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour {
	public bool generateLightmapUV;
}
