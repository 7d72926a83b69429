/*
 * A main interface button that toggles between "main" and either the palette or item view, chosen
 * by isPalettes, by writing the shared replaceInterface.currentInterfaceState. A click records
 * timeClic, and for the next 0.5 s Update animates according to the state just set. Opening the
 * view moves the button toward its parent origin and fades it out while its first child fades in,
 * and the other interfaceMain sprites fade out with their colliders off. Returning to main plays
 * the reverse.
 */
using UnityEngine;
using DG.Tweening;

public class mainButton : MonoBehaviour {

  public bool isPalettes = true;
  /// <summary>
  /// -10 keeps the 0.5 s animation window closed at startup.
  /// </summary>
  float timeClic = -10;
  public AnimationCurve curve;
  Vector3 iniLocalPos;
  Color tempCol;
  bool lastWasPalettesOrItems;
  GameObject[] mainSprites;

	// Use this for initialization
	void Start () {
    iniLocalPos = transform.localPosition;
    tempCol = GetComponent<SpriteRenderer>().color;
    // Collected once in Start, so sprites tagged later are not included.
    mainSprites = GameObject.FindGameObjectsWithTag("interfaceMain");
	}

  void Update () {
    // Animates only during the 0.5 s after a click. Outside that window nothing is written, so the
    // last frame's values remain.
    if(timeClic + 0.5f > Time.time){
      if(isPalettes){
        // The curve input runs from 0 to 1 across the window (elapsed time * 2).
        float _cycle = curve.Evaluate((Time.time - timeClic) * 2f);
        if(replaceInterface.currentInterfaceState == "palette"){
          // Position scales toward the local origin as the curve rises: at a curve value of 1 the
          // button sits at its parent's origin.
          transform.localPosition = iniLocalPos * (1 - _cycle);
          GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);

          transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);

          foreach(GameObject sprite in mainSprites){
            // Matching is by name, so any other sprite sharing this button's name is also left
            // alone.
            if(sprite.name != name){
              sprite.GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);
              sprite.GetComponent<Collider>().enabled = false;
            }
          }
        } else if(replaceInterface.currentInterfaceState != "palettes"){
          // When the state is back at main, the button moves back out and fades in, and the other
          // sprites reappear with their colliders on.
          transform.localPosition = iniLocalPos * _cycle;
          GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);

          transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);

          foreach(GameObject sprite in mainSprites){
            if(sprite.name != name){
              sprite.GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);
              sprite.GetComponent<Collider>().enabled = true;
            }
          }
        }
      } else {
        float _cycle = curve.Evaluate((Time.time - timeClic) * 2f);
        // Same animation as the palette branch, keyed on the "items" state.
        if(replaceInterface.currentInterfaceState == "items"){
          transform.localPosition = iniLocalPos * (1 - _cycle);
          GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);

          transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);

          foreach(GameObject sprite in mainSprites){
            if(sprite.name != name){
              sprite.GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);
              sprite.GetComponent<Collider>().enabled = false;
            }
          }
        } else if(replaceInterface.currentInterfaceState != "items"){
          transform.localPosition = iniLocalPos * _cycle;
          GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);

          transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, 1-_cycle);

          foreach(GameObject sprite in mainSprites){
            if(sprite.name != name){
              sprite.GetComponent<SpriteRenderer>().color = new Color(tempCol.r, tempCol.g, tempCol.b, _cycle);
              sprite.GetComponent<Collider>().enabled = true;
            }
          }
        }
      }
    }
	}

  /// <summary>
  /// A click acts only in main or in this button's own view; in any other state nothing changes.
  /// tempCol is resampled so the fades keep the sprite's current RGB.
  /// </summary>
  public void OnMouseUpAsButton(){
    if(isPalettes){
      if(replaceInterface.currentInterfaceState == "main"){
        replaceInterface.currentInterfaceState = "palette";
        timeClic = Time.time;
        tempCol = GetComponent<SpriteRenderer>().color;

        // Colliders are switched off at once, before Update's first animated frame.
        foreach(GameObject sprite in mainSprites){
          if(sprite.name != name){
            sprite.GetComponent<Collider>().enabled = false;
          }
        }

      } else if(replaceInterface.currentInterfaceState == "palette"){
        replaceInterface.currentInterfaceState = "main";
        timeClic = Time.time;
        tempCol = GetComponent<SpriteRenderer>().color;

        foreach(GameObject sprite in mainSprites){
          if(sprite.name != name){
            sprite.GetComponent<Collider>().enabled = true;
          }
        }
      }
    } else {
      if(replaceInterface.currentInterfaceState == "main"){
        // This branch leaves colliders alone here; Update switches them during the animation.
        replaceInterface.currentInterfaceState = "items";
        timeClic = Time.time;
        tempCol = GetComponent<SpriteRenderer>().color;
      } else if(replaceInterface.currentInterfaceState == "items"){
        replaceInterface.currentInterfaceState = "main";
        timeClic = Time.time;
        tempCol = GetComponent<SpriteRenderer>().color;
      }
    }
  }
  public void forceAchievement(){
    // Simulates a click 0.2 s later through DOTween.
    DOVirtual.DelayedCall(0.2f, OnMouseUpAsButton);
  }
  /// <summary>
  /// Restores only the position; colours and colliders keep their current values.
  /// </summary>
  public void resetPos(){
    transform.localPosition = iniLocalPos;
  }
}
