/*
 * Holds meshes with their matching names by index for mesh switching.
 */
using UnityEngine;

public class listMeshes : MonoBehaviour {

  public Mesh[] meshes;
  public string[] meshesNames;
}
