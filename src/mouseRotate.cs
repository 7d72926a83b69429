/*
 * Rotates this object toward a target rotation that touch or mouse drags put on newTransform. When
 * a child marker tagged "switchAngle" comes within maxSwitchAngle degrees of facing world forward,
 * Update swaps the shown child tagged "object" for another prefab parent. A swap prefers parents
 * still listed in lockedObjs and otherwise picks at random, then parks the outgoing object under
 * stockObjs. The hasAlreadySwitched flag and a temporary lastSwitchAngle object allow only one
 * swap until that snapshot leaves the cone again. The static canTurn freezes all of this, and
 * other scripts call forceSwitch, recalculateSwitchAngles and forceOpenMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class mouseRotate : MonoBehaviour
{
    public float rotationSpeed = 100;
    public float AndroidRotationSpeed = 1;
    /// <summary>
    /// Lerp rate per second: at 0.8, with slowDown 1 and 60 fps, each frame closes about 0.8 ×
    /// 0.0167 ≈ 1.3% of the remaining gap to newTransform.
    /// </summary>
    public float reactivitay = 0.8f;
    public float friction = 1;
    public Transform firstItem;

    List<Mesh> listMeshes = new List<Mesh>();

    /// <summary>
    /// Cone half-angle in degrees. A marker inside it triggers a swap, and the lastSwitchAngle
    /// snapshot must leave it before the next swap.
    /// </summary>
    public float maxSwitchAngle = 5;
    public float maxTiltAngle = 0.2f;

    public float magnet = 20;
    bool isMagnet = true;

    private palettesList palettesMenu;
    private itemsList itemsMenu;

    /// <summary>
    /// Scales vertical tilt, so 0 blocks pitching. While it is 0, the first real switch also runs
    /// the one-time startup actions and starts allowVerticalRatio.
    /// </summary>
    public float ratioVertical;

    public bool hasAlreadyClickedOnBulb;

	// Use this for initialization
	void Start ()
	{
	    itemsMenu = GameObject.Find("menuAchievement").GetComponent<itemsList>();
        palettesMenu = GameObject.Find("palettes").GetComponent<palettesList>();

	    trAngles = new List<Transform>();
	    foreach (Transform thisTransform in transform.GetComponentsInChildren<Transform>())
	    {
            if (thisTransform.tag == "switchAngle")
	        {
	            trAngles.Add(thisTransform);    
	        }           
	    }

        // Runs before lockedObjs is filled. It puts firstItem in place with zero local rotation
        // and sets hasAlreadySwitched, and its snapshot matches the current rotation. No swap
        // fires until the object is turned past maxSwitchAngle.
        forceSwitch(firstItem, true);

        // Each direct child of "_stockObjs" becomes a preferred swap candidate. The list only
        // shrinks as swaps consume entries.
        foreach (Transform thisTransform in GameObject.Find("_stockObjs").transform)
        {
            lockedObjs.Add(thisTransform);
        }
	}

    void OnGUI()
    {
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Recovers at 1 per second, so the 0.5 set after a swap returns to 1 in half a second.
        // Until then the easing runs slower.
        if (slowDown < 1f)
	    {
	        slowDown = Mathf.Min(slowDown + Time.deltaTime, 1f);
	    }

        if (canTurn)
        {            
            // The Windows editor takes this touch branch as well as the mouse branch below,
            // because that branch only excludes Android.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {


                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }

                if (Input.touchCount != 0)
                {
                    // Only the first touch is read, so extra fingers are ignored.
                    Touch thisTouch = Input.touches[0];


                    if (thisTouch.phase == TouchPhase.Began)
                    {
                        oldPos = Camera.main.ScreenToWorldPoint(thisTouch.position);
                    }

                    if (thisTouch.phase == TouchPhase.Moved || thisTouch.phase == TouchPhase.Stationary)
                    {
                        // Uses old minus new in world units. A 0.5-unit drag to the right gives
                        // deltaTouch.x = -0.5, so the yaw is -0.5 × AndroidRotationSpeed degrees.
                        deltaTouch = oldPos - (Vector2)Camera.main.ScreenToWorldPoint(thisTouch.position);
                        oldPos = Camera.main.ScreenToWorldPoint(thisTouch.position);
                    }
                    else
                    {
                        // Ended and Canceled phases yield no movement.
                        deltaTouch = Vector2.zero;
                    } 
                }
                else {
                    deltaTouch = Vector2.zero;
                }

                if (deltaTouch != Vector2.zero)
                {
                    newTransform.Rotate(-AndroidRotationSpeed * deltaTouch.y * ratioVertical, AndroidRotationSpeed * deltaTouch.x, 0, Space.World);
                }
            }


            if (Application.platform != RuntimePlatform.Android) { 
                if (Input.GetMouseButton(0))
                {
                    if (Input.GetAxis("Mouse X") != 0 && Input.GetMouseButton(0))
                    {
                        // Yaw per frame is rotationSpeed × axis. An axis of 0.1 with speed 100
                        // turns the target 10° about world Y.
                        newTransform.Rotate(0, rotationSpeed * Input.GetAxis("Mouse X"), 0, Space.World);
                    }
                    if (Input.GetAxis("Mouse Y") != 0 && Input.GetMouseButton(0))
                    {
                        newTransform.Rotate(-rotationSpeed * Input.GetAxis("Mouse Y") * ratioVertical, 0, 0, Space.World);
                    }
                }
            }


            // Input only moves newTransform, and this line eases the real rotation toward it.
            // Quaternion.Lerp clamps t, so a long frame cannot overshoot.
            transform.rotation = Quaternion.Lerp(transform.rotation, newTransform.rotation, reactivitay * slowDown *Time.deltaTime);

            // Cached because trAngles is rebuilt during a swap. Setting i to length + 1 then ends
            // the loop.
            int length = trAngles.Count;
            bool randomMesh = true;
            Transform currentTransform = null;

            for (int i = 0; i < length; i++)
            {
                if (Vector3.Angle(trAngles[i].forward, Vector3.forward) <= maxSwitchAngle)
                {
                    if (!hasAlreadySwitched)
                    {

                        // A child clicReact can veto the swap through canSwitch. Without that
                        // component the swap proceeds.
                        if (transform.GetComponentInChildren<clicReact>() == null || transform.GetComponentInChildren<clicReact>().canSwitch)
                        {
                            Quaternion objectStockedIniRot = Quaternion.identity;
                            // Scans prefabs in order for one whose parent is still in lockedObjs.
                            // The first match is taken and removed from the list, and the k and j
                            // assignments break out of both loops. The extra pass at j == Length
                            // marks that nothing matched.
                            for (int j = 0; j <= trAngles[i].GetComponent<switchAxis>().prefabs.Length; j++)
                            {
                                if (j == trAngles[i].GetComponent<switchAxis>().prefabs.Length)
                                {
                                    randomMesh = true;
                                }
                                else
                                {
                                    for (int k = 0; k < lockedObjs.Count; k++)
                                    {
                                        if (lockedObjs[k] == trAngles[i].GetComponent<switchAxis>().prefabs[j].parent)
                                        {
                                            currentTransform = lockedObjs[k];
                                            objectStockedIniRot = trAngles[i].GetComponent<switchAxis>().prefabs[j].localRotation;
                                            currentMesh = trAngles[i].GetComponent<switchAxis>().prefabNames[j];
                                            randomMesh = false;
                                            lockedObjs.RemoveAt(k);
                                            k = lockedObjs.Count + 1;
                                            j = trAngles[i].GetComponent<switchAxis>().prefabs.Length + 1;
                                        }
                                    }
                                }
                            }
                            if (randomMesh)
                            {
                                // Fallback: the int Random.Range excludes its upper bound, so it
                                // picks any prefab index of this marker.
                                int randomItem = Random.Range(0, trAngles[i].GetComponent<switchAxis>().prefabs.Length);
                                currentMesh = trAngles[i].GetComponent<switchAxis>().prefabNames[randomItem];
                                currentTransform = trAngles[i].GetComponent<switchAxis>().prefabs[randomItem].parent;
                                objectStockedIniRot = trAngles[i].GetComponent<switchAxis>().prefabs[randomItem].localRotation;
                            }
                            // Snapshot of the triggering marker's world rotation. As a child it
                            // turns with the object, and it decides when swapping rearms.
                            lastSwitchAngle = new GameObject();
                            lastSwitchAngle.transform.rotation = trAngles[i].rotation;
                            lastSwitchAngle.transform.parent = transform;

                            if (transform.GetComponentInChildren<clicReact>() != null)
                                transform.GetComponentInChildren<clicReact>().Reset();

                            // The array is taken before the loop, so the incoming object parented
                            // below is not visited again.
                            foreach (Transform thisTransform in transform.GetComponentsInChildren<Transform>())
                            {

                                if (thisTransform.tag == "object")
                                {
                                    // The outgoing object takes the incoming one's position. The
                                    // incoming object is detached to receive the centre position
                                    // and the outgoing rotation, then re-parented.
                                    thisTransform.position = currentTransform.position;
                                    thisTransform.parent = null;
                                    currentTransform.parent = null;
                                    currentTransform.position = transform.position;
                                    currentTransform.rotation = thisTransform.rotation;
                                    // Adds the marker's local angles and removes the prefab's
                                    // stored local rotation. It is skipped when these match or for
                                    // the four listed mesh names.
                                    if (trAngles[i].localEulerAngles != objectStockedIniRot.eulerAngles && currentMesh != "dumpster-street" && currentMesh != "horse" && currentMesh != "ring" && currentMesh != "mirror")
                                    {

                                        currentTransform.Rotate(trAngles[i].localEulerAngles);
                                        currentTransform.Rotate(-objectStockedIniRot.eulerAngles);

                                    }
                                    else
                                    {
                                        Debug.Log("arrh");
                                    }


                                    currentTransform.parent = transform;
                                    thisTransform.parent = stockObjs;
                                    // An outgoing object with id C.OBJ_CORBEILLE has the objects
                                    // in its tabPaper list destroyed, skipping null entries. It
                                    // then gets a fresh empty list.
                                    if (thisTransform.GetComponent<ObjectRotate>() != null && thisTransform.GetComponent<ObjectRotate>().id == C.OBJ_CORBEILLE)
                                    {
                                        List<GameObject> thisList = thisTransform.GetComponent<clicReact>().tabPaper;
                                        for (int j = 0; j < thisList.Count; j++)
                                        {
                                            if (thisList[j] != null)
                                            {
                                                Destroy(thisList[j]);
                                            }
                                        }
                                        thisTransform.GetComponent<clicReact>().tabPaper = new List<GameObject>();
                                    }
                                }
                            }
                            // Markers are rebuilt only from the new object, and only those with at
                            // least one prefab. This keeps later prefab indexing non-empty.
                            trAngles.Clear();

                            foreach (Transform thisTransform in currentTransform.GetComponentsInChildren<Transform>())
                            {

                                if (thisTransform.tag == "switchAngle")
                                {
                                    if (thisTransform.GetComponent<switchAxis>().prefabs.Length > 0)
                                    {
                                        trAngles.Add(thisTransform);
                                        Debug.Log(thisTransform);
                                    }
                                }
                            }

                            hasAlreadySwitched = true;
                            i = length + 1;
                            // Runs once at the first real swap: the ramp makes ratioVertical
                            // non-zero right away. It also hides credits, sets the "day" state and
                            // starts the "MusicAppart" source.
                            if (ratioVertical == 0)
                            {
                                StartCoroutine("allowVerticalRatio");
                                GameObject.Find("credits").GetComponent<credits>().hide();

                                stateManager.changeState("day");


                                AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Play();
                                AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().UnPause();
                            }

                            // Id-specific effects follow. The incoming object must carry
                            // ObjectRotate, or these lookups throw.
                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_CROWN)
                            {
                                Kaleidoscope.get.show();
                            }

                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_REVEIL)
                            {
                                currentTransform.GetComponent<AudioSource>().Play();
                            }


                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_SABLIER)
                            {
                                // The DOTween fade to silence takes 1.5 s. resetMusicAppart then
                                // restores volume 0.35 and stops the source, so its next Play is
                                // audible.
                                AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().DOFade(0, 1.5f).OnComplete(resetMusicAppart);
                            }


                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_CLE_SOIR)
                            {
                                 AchievementManager.get.transform.Find("MusicChill").GetComponent<AudioSource>().Play();
                            }

                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_CROWN)
                            {
                                AchievementManager.get.transform.Find("MusicKalei").GetComponent<AudioSource>().Play();
                                AchievementManager.get.transform.Find("MusicChill").GetComponent<AudioSource>().Stop();
                            }

                            if (currentTransform.gameObject.GetComponent<ObjectRotate>().id == C.OBJ_REVEIL)
                            {
                                AchievementManager.get.transform.Find("MusicKalei").GetComponent<AudioSource>().Stop();
                                AchievementManager.get.transform.Find("MusicChill").GetComponent<AudioSource>().Stop();
                            }


                            // Every automatic swap reports the new id.
                            AchievementManager.get.checkGetObject(currentTransform.gameObject.GetComponent<ObjectRotate>().id);


                            if (currentMesh == "door")
                            {
                                FindObjectOfType<doorsOpen>().monitor = true;
                            }
                            slowDown = 0.5f;

                        }
                    }
                }
            }
            

            // Rearms once the snapshot's forward is more than maxSwitchAngle from world forward.
            if (lastSwitchAngle != null && hasAlreadySwitched && (Vector3.Angle(lastSwitchAngle.transform.forward, Vector3.forward) > maxSwitchAngle))
            {
                hasAlreadySwitched = false;
                Destroy(lastSwitchAngle);
            }

            // Unity's == treats destroyed objects as null, so a snapshot removed elsewhere also
            // rearms.
            if (lastSwitchAngle == null && hasAlreadySwitched)
                hasAlreadySwitched = false;
        } else {
            // While turning is blocked, the target tracks the actual rotation, so resuming causes
            // no catch-up jump.
            newTransform.rotation = transform.rotation;
        }
    }

    private void resetMusicAppart()
    {
        AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().volume = 0.35f;
        AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Static and shared by all instances, so any script can freeze rotation and swapping.
    /// </summary>
    public static bool canTurn = true;

    private List<Transform> trAngles = new List<Transform>();

    private string currentMesh = "tv";


    private Vector2 deltaTouch = Vector2.zero;


    bool hasAlreadySwitched;

    GameObject lastSwitchAngle;

    public Transform stockObjs;

    Plane orthoPlane;

    private Vector2 mousePositionOnDown = new Vector2(0, 0);

    public float toleranceClic = 5;

    public Transform newTransform;

    public float rotationAccelerationX;
    public float rotationAccelerationY;

    void OnMouseDown()
    {
        // Screen position in pixels, compared on release to tell a click from a drag.
        mousePositionOnDown = Input.mousePosition;
    }

    void OnMouseUpAsButton()
    {
        // OnMouseUpAsButton fires only when released over the same collider. Movement under
        // toleranceClic pixels (5 by default) counts as a click.
        if (Vector2.Distance(mousePositionOnDown, Input.mousePosition) < toleranceClic)
        {
            Debug.Log("CLIC");
            if (transform.GetComponentInChildren<clicReact>() != null)
                transform.GetComponentInChildren<clicReact>().Clic();
        }
    }

    public List<Transform> lockedObjs = new List<Transform>();

    public float slowDown = 1f;

    /// <summary>
    /// Swaps in item without the angle test, lockedObjs, slowDown or achievement reporting. The
    /// outgoing object moves to item's old spot under stockObjs. Item takes the outgoing rotation,
    /// or zero local rotation when resetRotation is set. The snapshot is the whole object's current
    /// rotation.
    /// </summary>
    public void forceSwitch(Transform item, bool resetRotation)
    {
        lastSwitchAngle = new GameObject();
        lastSwitchAngle.transform.rotation = transform.rotation;
        lastSwitchAngle.transform.parent = transform;

        if (transform.GetComponentInChildren<clicReact>() != null)
            transform.GetComponentInChildren<clicReact>().Reset();

        Quaternion currentQuaternion = Quaternion.identity;
        foreach (Transform thisTransform in transform.GetComponentsInChildren<Transform>())
        {

            if (thisTransform.tag == "object")
            {
                currentQuaternion = thisTransform.rotation;
                thisTransform.position = item.position;
                thisTransform.parent = stockObjs;
            }
        }

        item.position = transform.position;
        item.rotation = currentQuaternion;
        item.parent = transform;
        
        if (resetRotation)
            item.localEulerAngles = Vector3.zero;

        trAngles.Clear();

        foreach (Transform thisTransform in item.GetComponentsInChildren<Transform>())
        {

            if (thisTransform.tag == "switchAngle")
            {
                if (thisTransform.GetComponent<switchAxis>().prefabs.Length > 0)
                {
                    trAngles.Add(thisTransform);
                    Debug.Log(thisTransform);
                }
            }
        }

        // At Start the level has just loaded, so the initial call does not begin the tilt ramp.
        if (ratioVertical == 0 && Time.timeSinceLevelLoad > 0.1f) //doesn't activate for first item
        {
            StartCoroutine("allowVerticalRatio");

            GameObject.Find("credits").GetComponent<credits>().hide();
        }

        hasAlreadySwitched = true;
    }

    /// <summary>
    /// Ramps ratioVertical linearly over five seconds, e.g. 0.5 at 2.5 s, then sets exactly 1 after
    /// the loop.
    /// </summary>
    private IEnumerator allowVerticalRatio() {
        float _temp = Time.time;
        while (Time.time - _temp < 5f) {
            ratioVertical = (Time.time - _temp) / 5f;
            yield return null;
        }

        ratioVertical = 1f;
    }

    internal Vector2 oldPos;

    public IEnumerator forceOpenMenu(Transform palette)
    {
        palettesMenu.tempIniPos = palettesMenu.iniLocalPos;
        palettesMenu.timeUnHide = Time.time;
        // Start height for the palette slide is iniLocalPos.y minus the palette's local y, capped
        // at 2. A palette at y 3 with start y 0 gives -3, and a palette at -5 gives 2.
        palettesMenu.tempIniPos = new Vector3(palettesMenu.tempIniPos.x, Mathf.Min(palettesMenu.tempIniPos.y - palette.localPosition.y, 2f), palettesMenu.tempIniPos.z);

        // Moves the interface toward its palette view according to the current state. Stamping
        // timeUnHide restarts palettesList's half-second slide.
        if (replaceInterface.currentInterfaceState == "items")
        {
            GameObject.Find("chest").GetComponent<mainButton>().OnMouseUpAsButton();
        }
        else if (replaceInterface.currentInterfaceState == "palette")
        {
            replaceInterface.currentInterfaceState = "main";
            palettesMenu.transform.Translate(- Vector3.up * palettesMenu.distance);
        }
        else if (replaceInterface.currentInterfaceState == "closed")
        {
            GameObject.Find("interface").GetComponent<replaceInterface>().OnMouseUpAsButton();
            GameObject.Find("interface").GetComponent<replaceInterface>().forceOpenMain();
        }

        GameObject.Find("plus").GetComponent<Animator>().SetBool("main", true);


        yield return null;
    }

    /// <summary>
    /// Unlike the swap paths, this scans every child of this object, not just one item. Markers
    /// without prefabs are still skipped.
    /// </summary>
    public void recalculateSwitchAngles()
    {
        trAngles.Clear();
        foreach (Transform thisTransform in transform.GetComponentsInChildren<Transform>())
        {

            if (thisTransform.tag == "switchAngle")
            {
                if (thisTransform.GetComponent<switchAxis>().prefabs.Length > 0)
                {
                    trAngles.Add(thisTransform);
                    Debug.Log(thisTransform);
                }
            }
        }
    }
}
