/*
 * Pushes the current palette texture to the camera background, to each listed material and to the
 * colour-updating components in the scene. Start caches those components once, so anything created
 * or activated later is not recoloured. reColor does everything. reColorWithoutBackground only
 * reassigns the materials and calls clearColor on the gradient sprites. reColorOnlyBackground does
 * the rest of reColor, without the materials.
 */
using UnityEngine;

public class colorCam : MonoBehaviour {

	public Texture2D texture;
	public Material[] mats;
	spriteColor[] sprites;
	spriteColor_gradient[] sprites2;
	cursorColor cursor;
	txtColor[] textes;
	Transform interfaceTr;

	void Start () {
		// The background colour is read from palette pixel (32,0). Callers swap texture first and
		// then call reColor, as doorsOpen and homeButton do.
		GetComponent<Camera>().backgroundColor=texture.GetPixel(32,0);
		interfaceTr= transform.GetChild(0);
		sprites=FindObjectsOfType(typeof(spriteColor)) as spriteColor[];
		sprites2=FindObjectsOfType(typeof(spriteColor_gradient)) as spriteColor_gradient[];
		cursor=FindObjectOfType<cursorColor>();
		textes=FindObjectsOfType(typeof(txtColor)) as txtColor[];
		reColor();
	}

	public void reColor () {
		GetComponent<Camera>().backgroundColor=texture.GetPixel(32,0);
		foreach (Material item in mats) {
			item.mainTexture=texture;
		}
		foreach (spriteColor item in sprites) {
			item.updateColor();
		}
		foreach (spriteColor_gradient item in sprites2) {
			item.updateColor();
		}
		foreach (txtColor item in textes) {
			item.updateColor();
		}
		cursor.updateColor();
		interfaceTr.GetComponent<replaceInterface>().updateColor();
	}

	public void reColorWithoutBackground () {
		foreach (Material item in mats) {
			item.mainTexture=texture;
		}
		foreach (spriteColor_gradient item in sprites2) {
			item.clearColor();
		}
	}

	public void reColorOnlyBackground () {
		GetComponent<Camera>().backgroundColor=texture.GetPixel(32,0);
		foreach (spriteColor item in sprites) {
			item.updateColor();
		}
		foreach (spriteColor_gradient item in sprites2) {
			item.updateColor();
		}
		foreach (txtColor item in textes) {
			item.updateColor();
		}
		cursor.updateColor();
		interfaceTr.GetComponent<replaceInterface>().updateColor();
	}
}
