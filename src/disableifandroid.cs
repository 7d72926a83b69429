/*
 * Deactivates its own GameObject at start on Android.
 */
using UnityEngine;

public class disableIfAndroid : MonoBehaviour {

	void Start () {
		if (Application.platform==RuntimePlatform.Android) {
			gameObject.SetActive(false);
		}
	}
}
