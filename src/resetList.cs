/*
 * Clicking this object activates its first child.
 */
using UnityEngine;

public class resetList : MonoBehaviour {
	void Start () {
	}
    void OnMouseUpAsButton() {
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
