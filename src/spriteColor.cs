/*
 * Tints the sprite with the colour at pixel (0, 17) of the main camera's colorCam texture, keeping
 * the sprite's own alpha. alphaZero makes the sprite start invisible.
 */
using UnityEngine;

public class spriteColor : MonoBehaviour {
    public bool alphaZero = false;
    void Start () {
        updateColor();
        if (alphaZero) {
            Color c = GetComponent<SpriteRenderer>().color;
            GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 0f);
        }
    }
    public void updateColor() {

        Color c = Camera.main.GetComponent<colorCam>().texture.GetPixel(0, 17);
        GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b ,GetComponent<SpriteRenderer>().color.a);
    }
}
