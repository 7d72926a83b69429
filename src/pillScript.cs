/*
 * Keeps a Rigidbody kinematic until activate lets physics move it. It freezes again once its world
 * y reaches -50 or below. Reset restores the starting local position and kinematic state.
 */
using UnityEngine;

public class pillScript : MonoBehaviour {

    Rigidbody rbody;

	// Use this for initialization
	void Start () {
        rbody = GetComponent<Rigidbody>();
        rbody.isKinematic = true;

        iniPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (!(GetComponent<Rigidbody>().isKinematic))
        {
            if (transform.position.y <= -50) {
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }
	}

    public void activate()
    {
        rbody.isKinematic = false;
    }

    Vector3 iniPos;

    public void Reset()
    {
        rbody.isKinematic = true;
        transform.localPosition = iniPos;
    }
}
