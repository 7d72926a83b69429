/*
 * Recolours a TextMesh from the colorCam texture, keeping its alpha. Foreground text takes pixel
 * (0, 17) and other text pixel (0, 0), the same pixels the sprite tint scripts use.
 */
using UnityEngine;

public class txtColor : MonoBehaviour {
    public bool foreground = true;
    void Start () {
        updateColor();
    }

    public void updateColor() {
        Color c;
        if (foreground) {
            c = Camera.main.GetComponent<colorCam>().texture.GetPixel(0, 17);
        }
        else {
            c = Camera.main.GetComponent<colorCam>().texture.GetPixel(0, 0);
        }
        GetComponent<TextMesh>().color = new Color(c.r, c.g, c.b, GetComponent<TextMesh>().color.a);
    }
}
