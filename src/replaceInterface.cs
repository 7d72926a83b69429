/*
 * Pins an interface group to the upper-right corner of the interface camera and runs its
 * open/close animation. A click toggles the shared static state between "closed" and "main" and
 * stamps the time. Update then slides and fades the "main" child for half a second; otherwise it
 * hides or shows the plus cross depending on whether the state is "palette" or "items". On Android
 * and in the Windows editor, an orientation change schedules a reposition 0.6 seconds later.
 * updateColor supplies the tint used during the fades.
 */
using UnityEngine;
using System.Collections;

public class replaceInterface : MonoBehaviour {
    /// <summary>
    /// Static, so it keeps its value across a scene load; the save reset sets it back to "closed"
    /// before reloading.
    /// </summary>
    public static string currentInterfaceState = "closed";
    private float zPos;
    public Vector3 offset = new Vector3(-0.5f, -0.5f, 0f);
    private Transform plusCross;
    private Color tempColor = Color.white;
    /// <summary>
    /// Starts well in the past, so the half-second animation window is already over at launch.
    /// </summary>
    private float timeSwitchedMain = -10f;
    private Transform main;
    private GameObject[] mainSprites;
    private Transform palettes;
    private Camera interfaceCam;

    public AnimationCurve  mvmtCurve;

    void Start () {
        interfaceCam = GameObject.Find("interface cam").GetComponent<Camera>();
        zPos = transform.position.z;
        Replace();

        plusCross = transform.Find ("plus");
        palettes = transform.Find("palettes");
        main = transform.Find ("main");
        mainSprites = GameObject.FindGameObjectsWithTag("interfaceMain");
    }
    /// <summary>
    /// Starts true, so a device already in portrait at launch triggers one delayed reposition on
    /// the first frame.
    /// </summary>
    private bool wasLandscape = true;
	void Update () {
	    if (currentInterfaceState == "main" && timeSwitchedMain + 0.5f > Time.time) {
            // The curve is sampled at twice the elapsed time, covering 0 to 1 over the 0.5 s
            // window. For example, 0.25 s in samples 0.5; a curve value of 0.8 there puts main 0.2
            // units up with the sprites at alpha 0.8.
            main.localPosition = (1f - mvmtCurve.Evaluate(2f* ( Time.time - timeSwitchedMain)))*Vector3.up;
            foreach(GameObject sprite in mainSprites){
                sprite.GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, mvmtCurve.Evaluate(2f * (Time.time - timeSwitchedMain)));
                sprite.GetComponent<Collider>().enabled = true;
            }
        }
        else if (currentInterfaceState == "closed" && timeSwitchedMain + 0.5f > Time.time) {
            main.localPosition = mvmtCurve.Evaluate(2f * (Time.time- timeSwitchedMain) ) * Vector3.up;
            foreach(GameObject sprite in mainSprites){
                // Mirror of opening: the position rises with the curve and alpha falls. Colliders
                // are off, so the fading sprites take no mouse events.
                sprite.GetComponent<SpriteRenderer>().color = new Color(tempColor.r,tempColor.g,tempColor.b,1f-mvmtCurve.Evaluate(2f* (Time.time - timeSwitchedMain)));
                sprite.GetComponent<Collider>().enabled = false;
            }
        }
        else {
            // Runs only outside the animation window. The Animator bool is written only when it
            // differs, so the cross vanishes while a palette or item panel is open.
            if ((currentInterfaceState == "palette" || currentInterfaceState == "items" ) && !plusCross.GetComponent<Animator>().GetBool("vanish") ) {
                plusCross.GetComponent<Animator>().SetBool("vanish", true);
            }
            else if (currentInterfaceState != "palette" && currentInterfaceState != "items" && plusCross.GetComponent<Animator>().GetBool("vanish")) {
                plusCross.GetComponent<Animator>().SetBool("vanish", false);
            }
        }
        //replace interface elements on rotate
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) && wasLandscape && (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)) {
            // Defers the reposition to the coroutine. Flipping wasLandscape makes this fire once
            // per orientation change, not every frame.
            StartCoroutine("ReplaceAfterRotate");
            Debug.Log("Replace interface");
            wasLandscape = false;
        }
        else if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) && !wasLandscape && (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)) {
            StartCoroutine("ReplaceAfterRotate");
            Debug.Log("Replace interface");
            wasLandscape = true;
        }
	}
    void OnGUI() {
    }

    public void Replace() {
        // Passes -zPos as the screen-space depth, that is, the distance from the interface camera.
        // Adding offset then steps in from the corner; the default moves half a unit left and
        // down.
        Vector3 upperRightAngle = interfaceCam.ScreenToWorldPoint(new Vector3(interfaceCam.pixelWidth, interfaceCam.pixelHeight, -zPos));
        transform.position = upperRightAngle + offset;
    }
    IEnumerator ReplaceAfterRotate() {
        float temp = Time.time;
        // Polls Time.time each frame for 0.6 s, then repeats the same corner computation as
        // Replace.
        while (Time.time - temp < 0.6f) {
            yield return null;
        }
        Vector3 upperRightAngle = interfaceCam.ScreenToWorldPoint(new Vector3(interfaceCam.pixelWidth, interfaceCam.pixelHeight, -zPos));
        transform.position = upperRightAngle + offset;
    }
    public void OnMouseUpAsButton() {
        if (currentInterfaceState == "closed") {
            currentInterfaceState = "main";
            plusCross.GetComponent<Animator>().SetBool("main",true);
            timeSwitchedMain = Time.time;
        }
        else if (currentInterfaceState == "main") {
            currentInterfaceState = "closed";
            // Closing resets every mainButton child before the slide-out starts.
            foreach (mainButton mb in transform.GetComponentsInChildren<mainButton>()) {
                mb.resetPos();
            }
            plusCross.GetComponent<Animator>().SetBool("main", false);
            timeSwitchedMain = Time.time;
        }
    }
    public void forceOpenMain() {
        // Snaps main to its open position without changing the state or the animation timing.
        main.localPosition = Vector3.zero;
    }
    public void updateColor() {
        // While tempColor still holds its initial white, this first call also makes every main
        // sprite transparent white. Later calls only store the new colour, which Update applies
        // during fades.
        if (tempColor == Color.white) {
            tempColor = Camera.main.GetComponent<colorCam>().texture.GetPixel(0, 17);
            foreach (GameObject sprite in mainSprites) {
                sprite.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
            }
        }
        tempColor = Camera.main.GetComponent<colorCam>().texture.GetPixel(0,17);
    }
}
