/*
 * A draggable palette entry: dragging moves the parent list vertically within limits. A release
 * with little movement applies this palette to the main camera's colorCam and saves it, but only
 * once unlocked. unlock slides and fades out the first child, then slides and fades in this
 * sprite, before marking it unlocked and updating the save.
 */
using UnityEngine;
using System.Collections;

public class linkToPalette : MonoBehaviour {

  public Texture2D palette;
  float iniY;
  float iniParentY;
  public bool isUnlocked = false;

	// Use this for initialization
	void Start () {
    iniParentY = transform.parent.localPosition.y;
    // The entry named default starts unlocked; any other entry needs unlock.
    if(name == "default"){
      isUnlocked = true;
    }
	}

  void OnMouseDown(){
    iniY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
    iniParentY = transform.parent.localPosition.y;
  }

  void OnMouseDrag(){
    // The parent follows the pointer's world Y offset from the press, with x fixed at 0 and z at
    // 2, then is clamped to between -3 and 2.
    transform.parent.localPosition = new Vector3(0, iniParentY + (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - iniY), 2f);
    if(transform.parent.localPosition.y > 2){
      transform.parent.localPosition = new Vector3(0, 2, 2);
    } else if (transform.parent.localPosition.y < -3){
      transform.parent.localPosition = new Vector3(0, -3, 2);
    }
    if(mouseRotate.canTurn){
      mouseRotate.canTurn = false;
    }
  }
  void OnMouseUpAsButton(){
    // A move under 0.2 units since the press counts as a tap rather than a drag.
    if(Mathf.Abs(iniParentY - transform.parent.localPosition.y) < 0.2f && isUnlocked){
      Camera.main.GetComponent<colorCam>().texture = palette;
      Camera.main.GetComponent<colorCam>().reColor();
      GameObject.Find("object").GetComponent<saveManagerBACKUP>().saveColor(transform);
    }
  }
  void OnMouseUp(){
    mouseRotate.canTurn = true;
  }


  public void unlock(bool _switchToThisPalette){
    StartCoroutine("unlockCoroutine");
  }
  IEnumerator unlockCoroutine(){
    yield return new WaitForSeconds(0.4f);
    float _temp = Time.time;
    Transform _child = transform.GetChild(0);
    // The child is moved up to the list so this transform's later slide doesn't carry it. Once
    // hidden, it is put back at zero offset.
    _child.parent = transform.parent;
    Vector3 _iniChildPos = _child.localPosition;
    while(Time.time - _temp < 0.4f){
      // Slides left by t² units, with t going from 0 to 1 over 0.4 s, while alpha drops from 1 to
      // 0.
      _child.localPosition = _iniChildPos + Vector3.left * Mathf.Pow((Time.time - _temp)/0.4f, 2f);
      _child.GetComponent<SpriteRenderer>().color = new Color(1,1, 1, 1f - (Time.time - _temp)/0.4f);
      yield return null;
    }
    _child.GetComponent<Renderer>().enabled = false;

    _child.parent = transform;
    _child.localPosition = Vector3.zero;
    GetComponent<Renderer>().enabled = true;
    _temp = Time.time;
    _iniChildPos = transform.localPosition;
    while(Time.time - _temp < 0.4f){
      // Starts 1 unit right and eases in by (1-t)² while fading up. The assignments after the loop
      // pin the exact position and opaque white.
      transform.localPosition = _iniChildPos + Vector3.right * Mathf.Pow(1 - (Time.time - _temp)/0.4f, 2f);
      GetComponent<SpriteRenderer>().color = new Color(1,1, 1, (Time.time - _temp)/0.4f);
      yield return null;
    }
    GetComponent<SpriteRenderer>().color = Color.white;
    transform.localPosition = _iniChildPos;
    isUnlocked = true;

    GameObject.Find("object").GetComponent<saveManagerBACKUP>().updateSave();
  }
}
