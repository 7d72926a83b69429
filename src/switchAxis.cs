/*
 * Only stores two inspector-assigned arrays, prefabs and prefabNames; it has no behaviour.
 */
using UnityEngine;

public class switchAxis : MonoBehaviour {
    public Transform[] prefabs;
    public string[] prefabNames;
}
