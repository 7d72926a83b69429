/*
 * While monitor is set, watches this object's forward axis. Once that axis is within 10 degrees of
 * world forward, it runs a one-shot transition: it fades one music source, starts another and
 * plays its own sound. transition then aligns the object named "object". zoomIn triggers the
 * animator, grows the background over 2 s, swaps in the linked palette and recolours, scales
 * objToZoom over 3 s, then forces mouseRotate to switch and resets the scales and the animator.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class doorsOpen : MonoBehaviour {

	public Transform objToZoom, objToForceSwitch, background;
	public AnimationCurve zoomCurve;
	public bool monitor;
	public Transform linkedPalette;
	
	
	void Update () {
		if (monitor) {
			if (Vector3.Angle(transform.forward,Vector3.forward)<10) {
				StartCoroutine("transition");
				// Cleared at once so the transition starts only once.
				monitor=false;
				// resetMusicBoulot restores volume 0.39 after the fade, so a later Play is
				// audible.
				AchievementManager.get.transform.Find("MusicBoulot").GetComponent<AudioSource>().DOFade(0, 1.5f).OnComplete(resetMusicBoulot);
				AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().Play();
			}
		}
	}

	void resetMusicBoulot () {
		AchievementManager.get.transform.Find("MusicBoulot").GetComponent<AudioSource>().volume=0.39f;
		AchievementManager.get.transform.Find("MusicBoulot").GetComponent<AudioSource>().Stop();
	}

	IEnumerator transition () {
		// This static flag is shared with mouseRotate and blocks rotation until zoomIn sets it
		// back.
		mouseRotate.canTurn=false;
		Transform obj = GameObject.Find("object").transform;
		while (Vector3.Angle(transform.forward,Vector3.forward)>2) {
			// Each frame applies a deltaTime*7 share of the remaining correction, which eases out
			// until the angle is under 2 degrees.
			obj.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.FromToRotation(transform.forward,Vector3.forward), Time.deltaTime*7) * obj.rotation;
			yield return null;
		}
		// The leftover under 2 degrees is applied in one step.
		obj.rotation *= Quaternion.FromToRotation(transform.forward,Vector3.forward);
		StartCoroutine("zoomIn");
	}

	IEnumerator zoomIn ()
	{
		transform.parent.GetComponentInChildren<Animator>().SetTrigger("poot");
		float temp=Time.time;
		while (Time.time - temp < 2) {
			// The scale is 1+10*curve, e.g. 11 when the curve reaches 1.
			background.localScale=10*zoomCurve.Evaluate((Time.time - temp)/2)*Vector3.one +Vector3.one;
			yield return null;
		}
		Camera.main.GetComponent<colorCam> ().texture = linkedPalette.GetComponent<linkToPalette> ().palette;
		FindObjectOfType<colorCam> ().reColor ();
		temp = Time.time;
		while (Time.time - temp < 3) {
			objToZoom.localScale=zoomCurve.Evaluate((Time.time - temp)/3)*Vector3.one;
			yield return null;
		}
		FindObjectOfType<mouseRotate> ().forceSwitch (objToForceSwitch, false);
		mouseRotate.canTurn=true;
		background.localScale=Vector3.one;
		objToZoom.localScale=Vector3.zero;
		transform.parent.GetComponentInChildren<Animator> ().SetTrigger ("reset");
		monitor=false;
	}
}
