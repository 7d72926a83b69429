/*
 * On press, records the parent's height and the pointer's world Y. On release, re-enables object
 * rotation through mouseRotate.canTurn; dragging does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class linkToItem : MonoBehaviour {

  public Transform item;
  float iniY;
  float iniParentY;
  Transform objectParent;
  public bool isUnlocked = false;

	// Use this for initialization
	void Start () {
    iniParentY = transform.parent.localPosition.y;
    objectParent = GameObject.FindWithTag("objctParent").transform;
	}
  void OnMouseDown(){
    iniY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
    iniParentY = transform.parent.localPosition.y;
  }

  void OnMouseDrag(){
  }
  void OnMouseUp(){
    mouseRotate.canTurn = true;
  }
}
