// Stands in for Mesh Baker's MB3_MeshBaker (mesh baking): an empty component; nothing is baked.
using UnityEngine;

public class MB3_MeshBaker : MonoBehaviour
{
}
