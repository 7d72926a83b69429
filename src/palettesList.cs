/*
 * Slides this palette group in or out vertically, following
 * replaceInterface.currentInterfaceState. Each state change stamps timeUnHide, and the next half
 * second animates along curve. Palettes start looking locked, with colliders off, and unLock swaps
 * which renderer each shows.
 */
using UnityEngine;

public class palettesList : MonoBehaviour {

    bool hidden = true;

    public Vector3 iniLocalPos;
    public Vector3 tempIniPos;

    public AnimationCurve curve;

    public float timeUnHide = -10f;

    public float distance = 10f;

    private bool movin = false;

    private Vector3 tempPos;

    // Use this for initialization
    void Start()
    {
        iniLocalPos = transform.localPosition;

        tempIniPos = iniLocalPos;

        // Starts hidden, shifted down by distance from its scene position.
        transform.Translate(- distance * Vector3.up);
        
        foreach (Transform thisPalette in transform)
        {
            // Non-default palettes show their first child's renderer instead of their own until
            // unlocked.
            if (thisPalette.name != "default")
            {
                thisPalette.GetChild(0).GetComponent<Renderer>().enabled = true;
                thisPalette.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                thisPalette.GetChild(0).GetComponent<Renderer>().enabled = false;
                thisPalette.GetComponent<Renderer>().enabled = true;
            }

            thisPalette.GetComponent<Collider>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (replaceInterface.currentInterfaceState == "palette" && hidden)
        {
            timeUnHide = Time.time;
            hidden = false;

            foreach (Transform thisPalette in transform)
            {
                if (thisPalette.GetComponent<Collider>())
                    thisPalette.GetComponent<Collider>().enabled = true;
            }
        }
        else if (replaceInterface.currentInterfaceState == "main" && !hidden)
        {
            timeUnHide = Time.time;
            hidden = true;
            tempPos = transform.localPosition;
            tempIniPos = iniLocalPos;

            foreach (Transform thisPalette in transform)
            {
                    thisPalette.GetComponent<Collider>().enabled = false;
            }
        }

        // Half-second slide. Opening evaluates curve from 1 down to 0 relative to tempIniPos, and
        // closing from 0 up to 1 relative to tempPos. At 0.25 s both evaluate 0.5.
        if (timeUnHide + 0.5f >= Time.time)
        {
            if (replaceInterface.currentInterfaceState == "palette")
            {
                transform.localPosition = -Vector3.up * distance * curve.Evaluate(1f - 2f * (Time.time - timeUnHide)) + tempIniPos;
            }
            else
            {
                transform.localPosition = -Vector3.up * distance * curve.Evaluate(2f * (Time.time - timeUnHide)) + tempPos;
            }
        }
        else if (timeUnHide + 0.5f + Time.deltaTime >= Time.time)
        {
            if (replaceInterface.currentInterfaceState == "palette")
            {
                transform.localPosition = -Vector3.up * distance * curve.Evaluate(0f) + tempIniPos;
            }
            else
            {
                transform.localPosition = -Vector3.up * distance * curve.Evaluate(1f) + tempPos;
            }
        }

        if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.Space))
        {
            unLockAll();
        }

    }

    /// <summary>
    /// Unlocks every child whose name matches; no match changes nothing.
    /// </summary>
    public void unLock(string namePalette)
    {
        foreach (Transform thisPalette in transform)
        {
            if (thisPalette.name == namePalette)
            {
                thisPalette.GetComponent<linkToPalette>().isUnlocked = true;
                thisPalette.GetChild(0).GetComponent<Renderer>().enabled = false;
                thisPalette.GetComponent<Renderer>().enabled = true;
            }
        }
    }

    void unLockAll()
    {
        foreach (Transform thisPalette in transform)
        {
            thisPalette.GetComponent<linkToPalette>().isUnlocked = true;
            thisPalette.GetChild(0).GetComponent<Renderer>().enabled = false;
            thisPalette.GetComponent<Renderer>().enabled = true;
        }
    }
}
