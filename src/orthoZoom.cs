/*
 * Drives the orthographic size of this camera each LateUpdate. On Android it steps toward
 * portraitZoom or the starting size depending on orientation. Elsewhere a mouse drag sets
 * isForcing, which eases the size back to the start value. The scroll wheel zooms within limits
 * and clears isForcing until the next drag.
 */
using UnityEngine;

public class orthoZoom : MonoBehaviour {

    /// <summary>
    /// Smallest orthographic size, i.e. the closest zoom; minZoom is the largest size.
    /// </summary>
    public float maxZoom = 1.8f;
    public float minZoom = 7f;

    public float portraitZoom = 6.5f;

    float defaultZoom;

    public float speedForcezoom = 10f;

    public bool isForcing = false;

    // Use this for initialization
    void Start()
    {
        defaultZoom = GetComponent<Camera>().orthographicSize;
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                // Steps speedForcezoom units per second and snaps exactly to the target when
                // within one step. This avoids oscillating around it.
                if (GetComponent<Camera>().orthographicSize < portraitZoom - speedForcezoom * Time.deltaTime)
                {
                    GetComponent<Camera>().orthographicSize += speedForcezoom * Time.deltaTime;
                }
                else if (GetComponent<Camera>().orthographicSize != portraitZoom)
                {
                    GetComponent<Camera>().orthographicSize = portraitZoom;
                }
            }
            else
            {
                if (GetComponent<Camera>().orthographicSize > defaultZoom + speedForcezoom * Time.deltaTime)
                {
                    GetComponent<Camera>().orthographicSize -= speedForcezoom * Time.deltaTime;
                }
                else if (GetComponent<Camera>().orthographicSize != defaultZoom)
                {
                    GetComponent<Camera>().orthographicSize = defaultZoom;
                }
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (Input.GetAxis("Mouse Y") != 0 || Input.GetAxis("Mouse X") != 0)
            {
                isForcing = true;
            }
        }
        // The three-way check moves toward defaultZoom from either side, one step per frame, then
        // snaps.
        if (isForcing && Application.platform != RuntimePlatform.Android)
        {
            if (GetComponent<Camera>().orthographicSize > defaultZoom + speedForcezoom * Time.deltaTime)
            {
                GetComponent<Camera>().orthographicSize -= speedForcezoom * Time.deltaTime;
            }
            else if (GetComponent<Camera>().orthographicSize < defaultZoom - speedForcezoom * Time.deltaTime)
            {
                GetComponent<Camera>().orthographicSize += speedForcezoom * Time.deltaTime;
            }
            else if (GetComponent<Camera>().orthographicSize != defaultZoom)
            {
                GetComponent<Camera>().orthographicSize = defaultZoom;
            }
        }

        // Positive scroll shrinks the size only if the result stays above maxZoom. Size 2 with
        // axis 0.1 gives 1.9 when maxZoom is 1.8. Negative scroll grows it only while it stays
        // below minZoom.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && GetComponent<Camera>().orthographicSize > maxZoom + Input.GetAxis("Mouse ScrollWheel"))
        {
            GetComponent<Camera>().orthographicSize -= Input.GetAxis("Mouse ScrollWheel");
            isForcing = false;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0 && GetComponent<Camera>().orthographicSize < minZoom + Input.GetAxis("Mouse ScrollWheel"))
        {
            GetComponent<Camera>().orthographicSize -= Input.GetAxis("Mouse ScrollWheel");
            isForcing = false;
        }
    }
}
