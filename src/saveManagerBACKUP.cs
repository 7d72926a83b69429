/*
 * Persists unlock progress in PlayerPrefs as three strings of '0' and '1' characters, one per
 * palette, item and clicReact. Character i belongs to element i of the array gathered in Start, so
 * that array order must match between sessions. Start loads the strings when all three keys exist,
 * otherwise it writes all-zero strings. updateSave sets characters for newly unlocked elements and
 * saves; deleteSave rewrites zeros and reloads the scene after a frame.
 */
using UnityEngine;
using System.Collections;



public class saveManagerBACKUP : MonoBehaviour {
    private linkToPalette[] palettes;
    private linkToItem[] items;
    private clicReact[] clics;
    string paletteInt;
    string clicsInt_new;
    string itemsInt;
    string clicReact;

	void Start () {
        items = GameObject.Find("items").GetComponentsInChildren<linkToItem>();
        palettes = GameObject.Find("palettes").GetComponentsInChildren<linkToPalette>();
        clics = FindObjectsOfType<clicReact>();
        // All three keys are required; if any is missing, every flag is reset to zero rather than
        // merged.
        if (PlayerPrefs.HasKey("paletteInt") && PlayerPrefs.HasKey("itemsInt") && PlayerPrefs.HasKey("clicReact")) {
            loadSave();
        }
        else {
            initiateInts();
            Debug.Log("ini prefs");
        }
    }
	void Update () {
    }
    public void loadSave() {
        //palette load
        if (PlayerPrefs.HasKey("currentColor") ) {
            // Finds the scene object named by currentColor, uses its palette texture as the colour
            // texture, then recolours.
            Camera.main.GetComponent<colorCam>().texture = GameObject.Find(PlayerPrefs.GetString("currentColor")).GetComponent<linkToPalette>().palette;
            Camera.main.GetComponent<colorCam>().reColor();
        }
        paletteInt = PlayerPrefs.GetString("paletteInt");
        // Each string must be at least as long as its array, or indexing throws; the initial
        // all-zero strings have exactly that length.
        for (int i = palettes.Length - 1; i >= 0; i--) {
            if (paletteInt[i] == '1') {
                palettes[i].unlock(false);
            }
        }
        //items load
        itemsInt = PlayerPrefs.GetString("itemsInt");
        for (int i = items.Length - 1; i >= 0; i--) {
            if (itemsInt[i] == '1') {
                // Unlocking goes through the itemsList above items[0], passing the item of element
                // i.
                items[0].GetComponentInParent<itemsList>().unLock(items[i].item);
            }
        }
        //clic react load
        clicReact = PlayerPrefs.GetString("clicReact");
        Debug.Log("clicreact:  " + clicReact.Length);
        for (int i = clics.Length - 1; i >= 0; i--) {
            if (clicReact[i] == '1') {
                clics[i].hasBeenUnlocked = true;
            }
        }
    }
    public void updateSave() {
        //Palettes
        for (int i = palettes.Length - 1; i >= 0; i--) {
            // Only ever sets characters to '1'; a flag returns to '0' only through deleteSave. For
            // example, three palettes saved as "000" with palette 1 unlocked become "010".
            if (palettes[i].isUnlocked && (paletteInt[i] != '1') ){
                // Strings are immutable, so the character is replaced through a char array copy.
                char[] paletteIntChars = paletteInt.ToCharArray();
                paletteIntChars[i] = '1';
                paletteInt = new string(paletteIntChars);
            }
        }
        PlayerPrefs.SetString("paletteInt", paletteInt);
        //Items
        for (int i = items.Length - 1; i >= 0; i--) {
            if (items[i].isUnlocked && (itemsInt[i] != '1')) {
                char[] itemsIntChars = itemsInt.ToCharArray();
                itemsIntChars[i] = '1';
                itemsInt = new string(itemsIntChars);
            }
        }
        PlayerPrefs.SetString("itemsInt", itemsInt);
        //Clics
        for (int i = clics.Length - 1; i >= 0; i--) {
            if (clics[i].hasBeenUnlocked && (clicReact[i] != '1')) {
                char[] clicReactChars = clicReact.ToCharArray();
                clicReactChars[i] = '1';
                clicReact = new string(clicReactChars);
            }
        }
        PlayerPrefs.SetString("clicReact", clicReact); 
        // Writes the modified prefs to disk now rather than at application quit.
        PlayerPrefs.Save();
    }
    public void deleteSave() {
        PlayerPrefs.DeleteKey("currentColor");
        paletteInt = string.Empty;
        itemsInt = string.Empty;
        clicReact = string.Empty;
        for (int i = 0; i < palettes.Length; i++) {
            // Prepending '0' N times yields N zeros, matching each array's length.
            paletteInt = paletteInt.Insert(0,"0");
        }
        for (int i = 0; i < items.Length; i++) {
            itemsInt = itemsInt.Insert(0, "0");
        }
        for (int i = 0; i < clics.Length; i++) {
            clicReact = clicReact.Insert(0, "0");
        }
        PlayerPrefs.SetString("paletteInt", paletteInt);
        PlayerPrefs.SetString("itemsInt", itemsInt);
        PlayerPrefs.SetString("clicReact", clicReact);
        StartCoroutine("reloadAfter");
    }
    void initiateInts() {
        paletteInt = string.Empty;
        itemsInt = string.Empty;
        clicReact = string.Empty;
        for (int i = 0; i < palettes.Length; i++) {
            paletteInt = paletteInt.Insert(0,"0");
        }
        for (int i = 0; i < items.Length; i++) {
            itemsInt = itemsInt.Insert(0, "0");
        }
        for (int i = 0; i < clics.Length; i++) {
            clicReact = clicReact.Insert(0, "0");
        }
        PlayerPrefs.SetString("paletteInt", paletteInt);
        PlayerPrefs.SetString("itemsInt", itemsInt);
        PlayerPrefs.SetString("clicReact", clicReact);
    }
    public void saveColor(Transform _palette) {
        PlayerPrefs.SetString("currentColor", _palette.name);
    }
    private IEnumerator reloadAfter() {
        // Waits one frame before resetting.
        yield return null;
        // Static fields keep their values across a scene load, so interface state and
        // mouseRotate.canTurn are reset before scene 0 is reloaded.
        replaceInterface.currentInterfaceState = "closed";
        mouseRotate.canTurn = true;
        Application.LoadLevel(0);
    }
}
