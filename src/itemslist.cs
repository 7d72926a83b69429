/*
 * Holds item slots that slide in when replaceInterface's state becomes "items" and out when it
 * becomes "main", and tracks which slots are unlocked. Each child has a linkToItem. Unlocked slots
 * show their meshes and hide their sprites, and locked slots do the reverse. Start unlocks only
 * mouseRotate's firstItem and disables all colliders. Update enables the colliders only while
 * shown, and unLock marks one slot and saves.
 */
using UnityEngine;

public class itemsList : MonoBehaviour {

	public Vector3 iniLocalPos;
	public float distance=22;
	bool hidden=true;
	public float timeUnHide=-10;
	public AnimationCurve curve;
	public Vector3 tempPos;

	void Start () {
		iniLocalPos=transform.localPosition;
		// Begins distance units below its resting place.
		transform.Translate(-distance*Vector3.up);
		foreach (Transform item in transform) {
			if (item.GetComponent<linkToItem>().item!=GameObject.Find("object").GetComponent<mouseRotate>().firstItem) {
				item.GetComponent<linkToItem>().isUnlocked=false;
				foreach (MeshRenderer item1 in item.GetComponentsInChildren<MeshRenderer>()) {
					item1.enabled=false;
				}
				foreach (SpriteRenderer item2 in item.GetComponentsInChildren<SpriteRenderer>()) {
					item2.enabled=true;
				}
			} else {
				item.GetComponent<linkToItem>().isUnlocked=true;
				foreach (MeshRenderer item1 in item.GetComponentsInChildren<MeshRenderer>()) {
					item1.enabled=true;
				}
				foreach (SpriteRenderer item2 in item.GetComponentsInChildren<SpriteRenderer>()) {
					item2.enabled=false;
				}
			}

			item.GetComponent<Collider>().enabled=false;
		}
	}
	
	void Update () {
		if ((replaceInterface.currentInterfaceState=="items")&&hidden) {
			timeUnHide=Time.time;
			hidden=false;
			foreach (Transform item in transform) {
				item.GetComponent<Collider>().enabled=true;
			}
		}

		if ((replaceInterface.currentInterfaceState=="main")&&(!hidden)) {
			timeUnHide=Time.time;
			hidden=true;
			// tempPos records where the list stood when hiding began, so the slide-out leaves from
			// there.
			tempPos=transform.localPosition;
			foreach (Transform item in transform) {
				item.GetComponent<Collider>().enabled=false;
			}
		}

		// For 0.5 s after a state change, 2*elapsed runs 0 to 1. Sliding in evaluates the curve
		// from 1 down to 0 relative to iniLocalPos, and sliding out from 0 up to 1 relative to
		// tempPos.
		if (timeUnHide+0.5f>=Time.time) {
			if (replaceInterface.currentInterfaceState=="items") {
				transform.localPosition=-Vector3.up*distance*curve.Evaluate(1-2*(Time.time-timeUnHide))+iniLocalPos;
			} else {
				transform.localPosition=-Vector3.up*distance*curve.Evaluate(2*(Time.time-timeUnHide))+tempPos;
			}
		}else{
			// Once parked, the list sits distance below tempPos. Before the first hide, tempPos
			// holds its serialized value.
			if (replaceInterface.currentInterfaceState!="items") {
				transform.localPosition=-Vector3.up*distance+tempPos;
			}
		}

		// In the Windows editor only, Space unlocks every slot.
		if (Application.platform==RuntimePlatform.WindowsEditor) {
			if(Input.GetKeyDown(KeyCode.Space)){
				unLockAll();
			}
		}
	}

	public void unLock (Transform item) {
		bool _allUnlocked=true;
		foreach (Transform ite in transform) {
			if (ite.GetComponent<linkToItem>().item==item) {
				ite.GetComponent<linkToItem>().isUnlocked=true;
				foreach (MeshRenderer item1 in ite.GetComponentsInChildren<MeshRenderer>()) {
					item1.enabled=true;
				}
				foreach (SpriteRenderer item2 in ite.GetComponentsInChildren<SpriteRenderer>()) {
					item2.enabled=false;
				}
			} else {
				if ((ite.GetComponent<linkToItem>()!=null)&&(ite.GetComponent<linkToItem>().isUnlocked==false)) {
					_allUnlocked=false;
				}
			}
		}
		// No save is written in the first 1.5 s after level load, so unlocks applied during setup
		// don't trigger one.
		if (Time.timeSinceLevelLoad>1.5f) {
			GameObject.Find("object").GetComponent<saveManagerBACKUP>().updateSave();
		}
	}

	void unLockAll () {
		foreach (Transform item in transform) {
			item.GetComponent<linkToItem>().isUnlocked=true;
			foreach (MeshRenderer item1 in item.GetComponentsInChildren<MeshRenderer>()) {
				item1.enabled=true;
			}
			foreach (SpriteRenderer item2 in item.GetComponentsInChildren<SpriteRenderer>()) {
				item2.enabled=false;
			}
		}
	}

	public void unlockAchievement (int idAchievement) {
		// idAchievement is a child index, and an index out of range throws.
		Transform _tr = transform.GetChild(idAchievement);
		_tr.GetComponentInChildren<MeshRenderer>().enabled=true;
		_tr.GetComponentInChildren<SpriteRenderer>().enabled=false;
	}

	public void forceOpen () {

	}
}
