/*
 * Fades a black overlay out: flash sets the shared material to black, then lowers its alpha every
 * frame until duration has passed.
 */
using UnityEngine;

public class resetFlash : MonoBehaviour {
    private Renderer myRend;
    private float duration = 1f;
    private float iniTime = -10f;

    private void Start () {
        myRend = GetComponent<Renderer>();
        myRend.sharedMaterial.color = Color.clear;
	}

    public void flash(float _duration) {
        iniTime = Time.time;
        duration = _duration;
        StartCoroutine("flashCoroutine");
    }
    private System.Collections.IEnumerator flashCoroutine() {
        while (Time.time - iniTime < duration && duration > 0f) {
            // Alpha is the squared remaining fraction, so halfway gives (1-0.5)^2 = 0.25. A
            // duration of zero or less skips the loop and clears at once.
            myRend.sharedMaterial.color = new Color(0f, 0f, 0f, Mathf.Pow(1f-(Time.time - iniTime) / duration, 2f) );
            yield return null;
        }
        myRend.sharedMaterial.color = Color.clear;
    }
}
