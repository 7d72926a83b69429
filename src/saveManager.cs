using UnityEngine;
using System.Collections;



/// <summary>
/// Every method body is empty; resetSave and the other callers use saveManagerBACKUP, which holds the
/// working save.
/// </summary>
public class saveManager : MonoBehaviour {
    private linkToPalette[] palettes;
    private linkToItem[] items;
    private clicReact[] clics;
    string paletteInt;
    string clicsInt_new;
    string itemsInt;
    string clicReact;

	void Start () {
    }
	void Update () {
    }
    public void loadSave() {
    }
    public void updateSave() {
    }
    public void deleteSave() {
    }
    void initiateInts() {
    }
    public void saveColor(Transform _palette) {
    }
    private IEnumerator reloadAfter() {
        yield return null;
    }
}
