/*
 * Tints a cursor mesh from palette pixel (31,31) and animates its alpha. Start and clickGhost set
 * that tint with alpha 0, updateColor replaces the tint but keeps the current alpha, and hide
 * zeroes alpha. clickGhost restarts clickUI, which works in order: wait 0.3 s, jump to the mouse,
 * fade in over 0.8 s while easing toward world x=0, y=0 for 1.6 s, scroll the texture and pulse
 * the scale for 1 s, then fade out over 1 s.
 */
using UnityEngine;
using System.Collections;

public class cursorColor : MonoBehaviour {
	MeshRenderer rend;
	public AnimationCurve moveCurve;

	void Start () {
		rend=GetComponent<MeshRenderer>();
		Color _col = Camera.main.GetComponent<colorCam>().texture.GetPixel(31,31);
		// sharedMaterial is edited, so every renderer using this material changes with it.
		rend.sharedMaterial.SetColor("_Color", new Color(_col.r, _col.g, _col.b, 0));
	}

	public void clickGhost () {
		StopAllCoroutines();
		StartCoroutine("clickUI");
		Color _col = Camera.main.GetComponent<colorCam>().texture.GetPixel(31,31);
		rend.sharedMaterial.SetColor("_Color", new Color(_col.r, _col.g, _col.b, 0));
	}

	public void updateColor () {
		Color _col = Camera.main.GetComponent<colorCam>().texture.GetPixel(31,31);
		rend.sharedMaterial.SetColor("_Color", new Color(_col.r, _col.g, _col.b, rend.sharedMaterial.GetColor("_Color").a));
	}

	public void hide () {
		StopAllCoroutines();
		Color _col = rend.sharedMaterial.color;
		rend.sharedMaterial.SetColor("_Color", new Color(_col.r, _col.g, _col.b, 0));
	}

	IEnumerator clickUI () {
		yield return new WaitForSeconds(0.3f);
		Vector3 iniscale=transform.localScale;
		Vector3 iniPos=transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,transform.localPosition.z));
		transform.position=iniPos;
		Color tempCol=rend.sharedMaterial.GetColor("_Color");
		float temp=Time.time;
		while (Time.time-temp<1.6f) {

			if (Time.time-temp<=0.8f) {
				// 1.25 times the elapsed time reaches alpha 1 at 0.8 s.
				rend.sharedMaterial.SetColor("_Color",new Color(tempCol.r, tempCol.g, tempCol.b,1.25f*(Time.time-temp)));
			}
			// 0.625 maps the 1.6 s onto curve time 0 to 1, and the depth stays unchanged.
			transform.position=Vector3.Lerp(iniPos,new Vector3(0,0,transform.position.z),moveCurve.Evaluate(0.625f*(Time.time-temp)));
			yield return null;

		}

		rend.sharedMaterial.SetColor("_Color",new Color(tempCol.r, tempCol.g, tempCol.b,1));

		temp=Time.time;
		while (Time.time-temp<1) {
			
			rend.sharedMaterial.mainTextureOffset=new Vector2(0, -(Time.time-temp));
			// The factor is 1+0.2*(|t-0.5|-0.5): 1 at t=0, 0.9 at t=0.5 and 1 again at t=1.
			transform.localScale=iniscale*(1+0.2f*(-0.5f+Mathf.Abs((Time.time-temp)-0.5f)));
			yield return null;
		}
		transform.localScale=iniscale;
		rend.sharedMaterial.mainTextureOffset=new Vector2(0, 0);


		temp=Time.time;
		while (Time.time-temp<1) {
			rend.sharedMaterial.SetColor("_Color",new Color(tempCol.r, tempCol.g, tempCol.b,1-(Time.time-temp)));
			yield return null;
		}

		rend.sharedMaterial.SetColor("_Color",new Color(tempCol.r, tempCol.g, tempCol.b,0));
	}
}
