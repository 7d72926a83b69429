/*
 * Holds the global state string and broadcasts changes. changeState stores the new state and
 * passes it to every cached activateOrDesactivateGo and alternativeUV. It then has mouseRotate
 * recalculate its switch angles.
 */
using UnityEngine;

public class stateManager : MonoBehaviour {
    public static string currentState = "day";
    private static activateOrDesactivateGo[] activationScripts;
    private static alternativeUV[] uvScripts;
	void Start () {
        activationScripts = FindObjectsOfType<activateOrDesactivateGo>();
        uvScripts = FindObjectsOfType<alternativeUV>();
    }
    /// <summary>
    /// Must run after Start has cached the arrays; before that they are null and the loops throw.
    /// </summary>
    public static void changeState(string _newState) {
        currentState = _newState;
        foreach (activateOrDesactivateGo actiScript in activationScripts) {
            actiScript.checkUpdate(_newState);

        }
        foreach (alternativeUV uvsc in uvScripts) {
            uvsc.checkUpdate(_newState);
        }
        FindObjectOfType<mouseRotate>().recalculateSwitchAngles();
    }
}
