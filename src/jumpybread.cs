/*
 * jump turns the rigidbody non-kinematic, pushes along the local up axis and adds a random spin
 * about forward. FixedUpdate freezes the object once it falls to y -50, and reset restores the
 * kinematic state and the saved local pose.
 */
using UnityEngine;

public class jumpyBread : MonoBehaviour {
	Quaternion iniRot;
	Vector3 iniPos;
	public float jumpForce=200;

	void Start () {
		iniRot=transform.localRotation;
		iniPos=transform.localPosition;
	}

	void FixedUpdate () {
		if (!GetComponent<Rigidbody>().isKinematic) {
			if (transform.position.y<=-50) {
				GetComponent<Rigidbody>().isKinematic=true;
			}
		}
	}

	public void jump () {
		GetComponent<Rigidbody>().isKinematic=false;
		GetComponent<Rigidbody>().AddForce(transform.up*jumpForce);
		GetComponent<Rigidbody>().AddTorque(transform.forward*Random.Range(-100f,100f));
	}

	public void reset () {
		GetComponent<Rigidbody>().isKinematic=true;
		transform.localRotation=iniRot;
		transform.localPosition=iniPos;
	}
}
