/*
 * Confirmation object for wiping progress. Clicking it refills mouseRotate's locked list with
 * every child of "_stockObjs", then asks saveManagerBACKUP to delete the save, which reloads the
 * scene.
 */
using UnityEngine;

public class resetSave : MonoBehaviour {
    private Transform obj;
    float buffer = 0f;
    void Start () {
        obj = GameObject.Find("object").transform;
	}
	void Update () {
	    // Any mouse release hides this object, but a release within its first 0.2 s active is
	    // ignored.
	    if (Input.GetMouseButtonUp(0) && buffer > 0.2f) {
            buffer = 0f;
            gameObject.SetActive(false);
        }
        buffer += Time.deltaTime;
	}
    void OnMouseUpAsButton() {
        obj.GetComponent<mouseRotate>().lockedObjs.Clear();
        foreach (Transform child in GameObject.Find("_stockObjs").transform) {
            obj.GetComponent<mouseRotate>().lockedObjs.Add(child);
        }
        GameObject.Find("object").GetComponent<saveManagerBACKUP>().deleteSave();
    }
    void OnMouseUp() {
        buffer = 0f;
        gameObject.SetActive(false);
    }
}
