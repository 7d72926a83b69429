using UnityEngine;

public class testMatchRotation : MonoBehaviour {
    public Transform targetSwitchTr;
    void Start () {
	}	
	void Update () {
        transform.rotation = targetSwitchTr.rotation;
        // Cancels the "GameObject" child's local rotation so that child ends up matching targetSwitchTr.
        transform.rotation *= Quaternion.Inverse(transform.Find("GameObject").localRotation);
    }
}
