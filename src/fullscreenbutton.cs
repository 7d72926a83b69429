/*
 * Toggles full screen on click. One frame later it sets either the last listed resolution or a
 * 630x473 window, and one frame after that it re-lays out the interface.
 */
using UnityEngine;
using System.Collections;

public class fullScreenButton : MonoBehaviour {

	void Start () {
	
	}

	void OnMouseUpAsButton () {
		Screen.fullScreen = !Screen.fullScreen;
		StartCoroutine("replaceInterfaceAfterFrame");
	}

	IEnumerator replaceInterfaceAfterFrame () {
		yield return null;
		if (Screen.fullScreen) {
			Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length-1].width,Screen.resolutions[Screen.resolutions.Length-1].height, true);
		} else {
			Screen.SetResolution(630,473, false);
		}
		yield return null;
		transform.parent.parent.GetComponent<replaceInterface>().Replace();
	}
}
