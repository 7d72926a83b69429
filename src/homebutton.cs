/*
 * Clicking returns the game to its title state. It switches mouseRotate to the title object,
 * resets vertical ratio and the rotation holder, shows the credits and runs the interface click.
 * It then restores the default palette, sets the state to "day" and stops four music sources.
 */
using UnityEngine;

public class homeButton : MonoBehaviour {

	replaceInterface mainInterfaceScript;
	mouseRotate mainScript;
	Transform title;

	void Start () {
		mainInterfaceScript=transform.parent.parent.GetComponent<replaceInterface>();
		mainScript=GameObject.Find("object").GetComponent<mouseRotate>();
		title=GameObject.Find("_TITLE").transform;
	}
	
	void Update () {
	
	}

	void OnMouseUpAsButton () {
		mainScript.forceSwitch(title,true);
		mainScript.ratioVertical=0;
		GameObject.Find("empty for rotate").transform.rotation=Quaternion.Euler(0,270,270);
		GameObject.Find("credits").GetComponent<credits>().show();
		mainInterfaceScript.OnMouseUpAsButton();
		// The palette is assigned before reColor, which reads it.
		Camera.main.GetComponent<colorCam>().texture=transform.parent.parent.Find("palettes").Find("default").GetComponent<linkToPalette>().palette;
		Camera.main.GetComponent<colorCam>().reColor();
		stateManager.changeState("day");
		AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Stop();
		AchievementManager.get.transform.Find("MusicKalei").GetComponent<AudioSource>().Stop();
		AchievementManager.get.transform.Find("MusicBoulot").GetComponent<AudioSource>().Stop();
		AchievementManager.get.transform.Find("MusicChill").GetComponent<AudioSource>().Stop();
	}
}
