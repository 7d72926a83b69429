/*
 * Watches this object's facing and, once it points near the world forward axis, runs a one-shot
 * transition. The transition snaps the "object" to face forward, grows the hole shape, applies the
 * linked palette and changes state. It then hides the key, reveals the next object and scales both
 * along animation curves. Update crossfades the music at the same moment, picking the follow-up
 * track from the current ObjectRotate id. Start hides nextObj and records its scale and position,
 * which reset later restores along with every renderer and the hole scale.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class keySwitcher : MonoBehaviour {

  /// <summary>
  /// Arms the trigger; Update clears it when it fires, so the transition runs once until something
  /// sets it again.
  /// </summary>
  public bool monitor;
  public Transform holeShape;
  public Transform key;
  public Transform nextObj;
  public AnimationCurve holeCurve;
  public AnimationCurve objCurve;
  public Transform linkedPalette;
  float iniScale;
  Vector3 iniPos;
  public string nextState;

  public bool forceTRatend;
  public Transform forceToObj;

	// Use this for initialization
	void Start () {
    foreach(Renderer rend in nextObj.GetComponentsInChildren<Renderer>()){
      rend.enabled = false;
    }
    // Only the x component is kept, so the transition and reset treat the scale as uniform.
    iniScale = nextObj.localScale.x;
    iniPos = nextObj.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Being within 10 degrees of forward starts the transition, and the coroutine then closes
		// the rest of the gap down to 2 degrees.
		if(monitor && Vector3.Angle(transform.forward, Vector3.forward) < 10f){
      StartCoroutine("transition");
      monitor = false;
      DOVirtual.DelayedCall(0.68f, GetComponent<AudioSource>().Play);
      // Fades MusicAppart out over 1.5 s. resetMusicAppart then stops it and restores volume 0.35,
      // so its next play is audible.
      AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().DOFade(0, 1.5f).OnComplete(resetMusicAppart);
      if(GameObject.Find("object").GetComponentInChildren<ObjectRotate>().id == C.OBJ_CLE){
        DOVirtual.DelayedCall(1.6f, AchievementManager.get.transform.Find("MusicBoulot").GetComponent<AudioSource>().Play);
      } else if(GameObject.Find("object").GetComponentInChildren<ObjectRotate>().id == C.OBJ_CLE_SOIR){
        DOVirtual.DelayedCall(0.7f, AchievementManager.get.transform.Find("MusicChill").GetComponent<AudioSource>().Play);
      }
    }
	}

  void resetMusicAppart(){
    AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().volume = 0.35f;
    AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Stop();
  }

  IEnumerator transition(){
    mouseRotate.canTurn = false;
    Transform obj = GameObject.Find("object").transform;
    // Each frame applies a fraction deltaTime*7 of the remaining correction (about 0.12 at 60
    // fps), so the approach slows as the angle shrinks. The exact rotation after the loop removes
    // the last sub-2-degree residue.
    while(Vector3.Angle(transform.forward, Vector3.forward) > 2f){
      obj.rotation = Quaternion.Lerp(
        Quaternion.identity,
        Quaternion.FromToRotation(transform.forward, Vector3.forward),
        Time.deltaTime * 7f) * obj.rotation;
      yield return null;
    }
    obj.rotation = Quaternion.FromToRotation(transform.forward, Vector3.forward) * obj.rotation;
    float temp = Time.time;
    while(Time.time - temp < 0.5f){
      yield return null;
      // Y scale follows sqrt(2t), clamped to 1: it is 0.5 at t=0.125 s and 1 at 0.5 s. The yield
      // comes first, so a late last frame is clamped rather than overshooting.
      holeShape.localScale = new Vector3(1, Mathf.Clamp01(Mathf.Sqrt((Time.time - temp) * 2)), 1);
    }
    yield return new WaitForSeconds(0.5f);
    Camera.main.GetComponent<colorCam>().texture = linkedPalette.GetComponent<linkToPalette>().palette;
    FindObjectOfType<colorCam>().reColorWithoutBackground();
    stateManager.changeState(nextState);
    if(transform.parent.GetComponentInChildren<Animator>()){
      transform.parent.GetComponentInChildren<Animator>().SetTrigger("poot");
    }

    foreach(Renderer rend in nextObj.GetComponentsInChildren<Renderer>()){
      rend.enabled = true;
    }
    key.GetComponent<Renderer>().enabled = false;
    foreach(Renderer rend in key.GetComponentsInChildren<Renderer>()){
      rend.enabled = false;
    }
    temp = Time.time;
    while(Time.time - temp < 2f){
      // tempTime runs from 0 to 1 across the 2 s loop, which is the input range for both curves.
      float tempTime = (Time.time - temp) * 0.5f;
      holeShape.localScale = Vector3.one * (1f + 35f * holeCurve.Evaluate(tempTime));
      // Lerps from uniform iniScale toward -1 on every axis. The assignment after the loop pins it
      // at -1 in case the last frame stopped short.
      nextObj.localScale = Vector3.Lerp(Vector3.one * iniScale, -Vector3.one, objCurve.Evaluate(tempTime));
      nextObj.localPosition = Vector3.Lerp(iniPos, Vector3.zero, objCurve.Evaluate(tempTime));
      yield return null;
    }
    FindObjectOfType<colorCam>().reColorOnlyBackground();
    holeShape.GetComponent<Renderer>().enabled = false;
    nextObj.localScale = -Vector3.one;
    // Optionally hands control to forceToObj and zeroes both the rotator and its target, so no
    // leftover rotation is eased back in.
    if(forceTRatend){
      FindObjectOfType<mouseRotate>().forceSwitch(forceToObj, true);
      FindObjectOfType<mouseRotate>().transform.rotation = Quaternion.identity;
      FindObjectOfType<mouseRotate>().newTransform.rotation = Quaternion.identity;
    }
    mouseRotate.canTurn = true;
  }

  public void reset(){
    StartCoroutine("waitAndReset");
  }
  /// <summary>
  /// Restoration runs two frames after reset is called.
  /// </summary>
  IEnumerator waitAndReset(){
    yield return null;
    yield return null;
    nextObj.localScale = iniScale * Vector3.one;
    nextObj.localPosition = iniPos;
    nextObj.GetComponent<Renderer>().enabled = false;
    foreach(Renderer rend in nextObj.GetComponentsInChildren<Renderer>()){
      rend.enabled = false;
    }
    key.GetComponent<Renderer>().enabled = true;
    holeShape.GetComponent<Renderer>().enabled = true;
    foreach(Renderer rend in key.GetComponentsInChildren<Renderer>()){
      rend.enabled = true;
    }
    // Zero scale keeps the hole invisible until the next transition's first phase sets it to (1,
    // y, 1).
    holeShape.localScale = Vector3.zero;
  }
}
