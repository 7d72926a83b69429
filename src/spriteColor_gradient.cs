/*
 * Same tint as spriteColor but taken from pixel (0, 0), keeping alpha. clearColor makes the sprite
 * fully transparent.
 */
using UnityEngine;

public class spriteColor_gradient : MonoBehaviour {
	void Start () {
        updateColor();
	}
    public void updateColor() {
        Color c = Camera.main.GetComponent<colorCam>().texture.GetPixel(0,0);
        GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, GetComponent<SpriteRenderer>().color.a);
    }
    public void clearColor() {
        GetComponent<SpriteRenderer>().color = Color.clear;
    }
}
