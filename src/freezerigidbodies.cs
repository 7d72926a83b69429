/*
 * On Android, destroys the GameObject of each rigidbody in this hierarchy at an even index (0, 2,
 * 4...).
 */
using UnityEngine;

public class freezeRigidBodies : MonoBehaviour {

	Rigidbody[] rigidbodies;

	void Start () {
		rigidbodies=transform.GetComponentsInChildren<Rigidbody>();
		if (Application.platform==RuntimePlatform.Android) {
			int i=0;
			foreach (Rigidbody item in rigidbodies) {
				if (i%2==0) {
					Destroy(item.gameObject);
				}
				i++;
			}
		}
	}
}
