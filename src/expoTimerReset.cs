/*
 * Idle timer: mouse movement resets it and hides the first child. After timerBeforeDisplay idle
 * seconds the child shows, and any key dismisses it. Past the extra timerBetweenDisplayAndRestart
 * seconds, deleteSave runs every frame until input comes.
 */
using UnityEngine;

public class expoTimerReset : MonoBehaviour {
	GameObject kid;
	float timer;
	public float timerBeforeDisplay = 90;
	public float timerBetweenDisplayAndRestart = 7;

	void Start () {
		kid=transform.GetChild(0).gameObject;
	}
	
	void Update () {
		if ((Input.GetAxis("Mouse X")!=0)||(Input.GetAxis("Mouse Y")!=0)) {
			if (timer!=0) {
				timer=0;
				kid.SetActive(false);
			}

		} else {
			timer+=Time.deltaTime;
		}

		if (timer>=timerBeforeDisplay) {
			if (timer>=timerBeforeDisplay+timerBetweenDisplayAndRestart) {
				GameObject.Find("object").GetComponent<saveManagerBACKUP>().deleteSave();
			}
			kid.SetActive(true);
			if (Input.anyKey) {
				timer=0;
				kid.SetActive(false);
			}
		}
	}
}
