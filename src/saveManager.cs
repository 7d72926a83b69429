using UnityEngine;
using System.Collections;



/// <summary>
/// Every method body is empty, so calls from resetSave and others have no effect.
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
