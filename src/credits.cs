/*
 * Flips a clickable panel to its next mesh from the Resources folder "credits", and slides it down
 * out of view or back up on request. turnAround adds 180 times the curve value to the starting
 * yaw. It swaps the mesh once that angle passes 90 degrees, when the panel is edge-on, and then
 * adds a further 180 so the new face reads the right way round. canTurn blocks overlapping flips
 * until the rotation snaps back to iniRot.
 */
using UnityEngine;
using System.Collections;

public class credits : MonoBehaviour {
	public AnimationCurve mvmntCurve;
	public float timeRotation=0.4f;
	bool canTurn=true;
	int index;
	Quaternion iniRot;
	Vector3 iniPos;

	Mesh[] meshes;

	void Start () {
		meshes=Resources.LoadAll<Mesh>("credits");
		iniRot=transform.rotation;
		iniPos=transform.position;
	}

	void OnMouseUpAsButton () {
		if (canTurn) {
			StartCoroutine("turnAround");
		}
	}

	IEnumerator turnAround () {
		canTurn=false;
		index= (index+1)%meshes.Length;
		float _angle=0;
		float _temp=Time.time;
		// The first loop also ends when timeRotation runs out, so the mesh is swapped even if the
		// curve never reaches 0.5.
		while ((Time.time-_temp<timeRotation)&&(_angle<90)) {
			_angle=180*mvmntCurve.Evaluate((Time.time-_temp)/timeRotation);
			transform.eulerAngles=new Vector3(iniRot.eulerAngles.x,iniRot.eulerAngles.y+_angle,iniRot.eulerAngles.z);
			yield return null;
		}
		GetComponent<MeshFilter>().mesh=meshes[index];
		while (Time.time-_temp<timeRotation) {
			_angle=180*mvmntCurve.Evaluate((Time.time-_temp)/timeRotation);
			transform.eulerAngles=new Vector3(iniRot.eulerAngles.x,iniRot.eulerAngles.y+_angle+180,iniRot.eulerAngles.z);
			yield return null;
		}
		transform.rotation=iniRot;
		canTurn=true;
	}

	public void hide () {
		StartCoroutine("hideCoroutine");
	}

	public void show () {
		StartCoroutine("showCoroutine");
	}

	IEnumerator hideCoroutine () {
		float _temp1=Time.time;
		while (Time.time-_temp1<0.7f) {
			// The offset is 1.5 units down times the curve value. showCoroutine uses 1 minus it,
			// and the final assignments snap to the exact end points.
			transform.position=iniPos-Vector3.up*1.5f*mvmntCurve.Evaluate((Time.time-_temp1)/0.7f);
			yield return null;
		}
		transform.position=iniPos-Vector3.up*1.5f;
	}

	IEnumerator showCoroutine () {
		float  _temp2=Time.time;
		while (Time.time-_temp2<0.7f) {
			transform.position=iniPos-Vector3.up*1.5f*(1-mvmntCurve.Evaluate((Time.time-_temp2)/0.7f));
			yield return null;
		}
		transform.position=iniPos;
	}
}
