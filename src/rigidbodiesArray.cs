/*
 * Caches every Rigidbody on this object and its children at start.
 */
using UnityEngine;

public class rigidbodiesArray : MonoBehaviour {
    public Rigidbody[] rbodies;
	void Start () {
        rbodies = GetComponentsInChildren<Rigidbody>();
	}
}
