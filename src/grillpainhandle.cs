/*
 * jump moves the handle from targetPos toward iniPos over timeReaction seconds, and reset stops it
 * and snaps back.
 */
using UnityEngine;
using System.Collections;

public class grillPainHandle : MonoBehaviour {

	public Vector3 targetPos = new Vector3(-0.2348f,0.0907f,0), iniPos= new Vector3(0.4705f,-0.1902f,0);
	public float timeReaction = 0.4f;
	
	void Start () {
		transform.localPosition=targetPos;
	}

	public void jump () {
		StartCoroutine("jumpy");
	}

	public void reset () {
		StopAllCoroutines();
		transform.localPosition=targetPos;
	}

	IEnumerator jumpy (){
		float _temp= Time.time;
		while (Time.time-_temp<timeReaction) {
			// The square root front-loads motion: halfway in time is about 71% of the way. The
			// tiny offset keeps the base above zero.
			transform.localPosition=Vector3.Lerp(targetPos,iniPos, Mathf.Pow((Time.time-_temp)/timeReaction+0.00001f,0.5f));
			yield return null;
		}
	}
}
