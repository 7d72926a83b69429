/*
 * Drives the click reaction of one interactive object, with the public obj string choosing which
 * behaviour the shared methods run. Clic starts a reaction, Update advances the per-frame ones
 * (the gear spin, the nesting doll layers and the click cooldown), coroutines play timed
 * sequences, and Reset returns the object to its starting look. canSwitch is lowered while a
 * reaction is running and raised again when it ends. Start must run before Clic or Reset for the
 * candle, tv, dumpster and foodPlate cases, since it fetches the children, textures, list and
 * state those branches use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class clicReact : MonoBehaviour
{
	/// <summary>
	/// Compared by exact string in every method; a value no branch matches makes Clic and Reset do
	/// nothing and leaves Update running only the click timer.
	/// </summary>
	public string obj = "candle";
	public bool canSwitch = true;
	/// <summary>
	/// Set by changePalette so the linked palette is unlocked at most once; being public, it can
	/// also start true from the inspector, which skips the unlock.
	/// </summary>
	public bool hasBeenUnlocked;

	public Transform linkedPalette;

	mouseRotate mainScript;

	public AnimationCurve rotationWheel;

	float timeLengthRotationWheel = 0.5f;
	/// <summary>
	/// Starts at -10 so that timeRotationWheel plus 0.5 is already below Time.time on the first
	/// frame, and the gear does not spin until clicked.
	/// </summary>
	float timeRotationWheel = -10f;

	bool wheelRotating = false;

	ParticleSystem flame;
	ParticleSystem fumeTrail;

	/// <summary>
	/// Nesting doll state: Opening or Closing picks the direction, PartMoving lets one layer move
	/// per click, and Open records that all four layers are out.
	/// </summary>
	bool matriochkaOpen = false;
	bool matriochkaClosing = false;
	bool matriochkaPartMoving = false;
	bool matriochkaOpening = false;

	Texture2D[] tvScreens1;
	Texture2D[] tvScreens2;
	Texture2D[] tvScreens3;
	Texture2D[] tvScreens4;
	bool tvIsPlaying = false;

	public Material bulbLightMat;

	bool bulbIsPlaying = false;
	/// <summary>
	/// Also used by the pillBox branches as the box's open flag.
	/// </summary>
	bool firefliesBroken = false;

	resetFlash flashScript;

	bool boxOpened = false;
	bool doorOpened = false;

	public GameObject paperPrefab;
	[HideInInspector]
	public List<GameObject> tabPaper;

	/// <summary>
	/// Click cooldown: for objects other than the dumpster, timerClicMax stays 0, so okClic turns
	/// true on the first Update.
	/// </summary>
	bool okClic = false;

	float timerClicMax;
	float timerClic;

	/// <summary>
	/// Index of the next item to remove from the plate; values above 4 match no case.
	/// </summary>
	int stateFood;

	/// <summary>
	/// True while the exhaust cough plays, so further clicks cannot start another until resetCough
	/// runs.
	/// </summary>
	bool onCough;

	// Use this for initialization
	void Start ()
	{
		// Both scene objects are found by name, so Start throws if either is missing.
		mainScript = GameObject.Find ("object").GetComponent<mouseRotate> ();

		if (obj == "candle") {
			fumeTrail = transform.Find ("particleFume").GetComponent<ParticleSystem> ();
			flame = transform.Find ("particleFlame").GetComponent<ParticleSystem> ();
		} else if (obj == "tv") {
			// The textures in each folder become the frames of one screen clip, shown in the order
			// LoadAll returns them.
			tvScreens1 = Resources.LoadAll<Texture2D> ("tvScreens/1");
			tvScreens2 = Resources.LoadAll<Texture2D> ("tvScreens/2");
			tvScreens3 = Resources.LoadAll<Texture2D> ("tvScreens/3");
			tvScreens4 = Resources.LoadAll<Texture2D> ("tvScreens/4");
		}

		flashScript = GameObject.Find ("flash").GetComponent<resetFlash> ();

		if (obj == "dumpster") {
			tabPaper = new List<GameObject> ();
			timerClicMax = 0.75f;
		}

		if (obj == "foodPlate") {
			stateFood = 0;
			// The plate cannot be switched away from until its fourth item has been eaten.
			canSwitch = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// For the dumpster, with timerClicMax at 0.75, a game running at 60 frames per second
		// needs about 45 frames after a click before okClic is true again.
		if (!okClic) {
			if (timerClic >= timerClicMax) {
				okClic = true;
			} else {
				timerClic += Time.deltaTime;
			}
		}

		if (obj == "engrenage") {
			// Spins for 0.5 s after a click; the curve maps elapsed time to a fraction of a full
			// turn, so a value of 0.5 at 0.25 s gives 180 degrees.
			if (timeRotationWheel + timeLengthRotationWheel > Time.time) {
				transform.localEulerAngles = new Vector3 (0f, 0f, 360f * rotationWheel.Evaluate (Time.time - timeRotationWheel));
				wheelRotating = true;
			} else if (wheelRotating) {
				transform.localRotation = Quaternion.identity;
				wheelRotating = false;
				canSwitch = true;
			}
		} else if (obj == "matriochka") {
			// Opening moves only the first layer, from 1 to 4, whose top has not reached -0.4; top
			// and bottom slide apart at 3 units per second, so a layer takes about 0.13 s, and
			// clearing PartMoving makes the next layer wait for another click.
			if (matriochkaOpening && matriochkaPartMoving) {
				if (transform.Find ("matriochka_parts/matriochka1top").localPosition.z > -0.4f) {
					transform.Find ("matriochka_parts/matriochka1top").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka1butt").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka1top").localPosition.z <= -0.4f) {
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka2top").localPosition.z > -0.4f) {
					transform.Find ("matriochka_parts/matriochka2top").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka2butt").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka2top").localPosition.z <= -0.4f) {
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka3top").localPosition.z > -0.4f) {
					transform.Find ("matriochka_parts/matriochka3top").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka3butt").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka3top").localPosition.z <= -0.4f) {
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka4top").localPosition.z > -0.4f) {
					transform.Find ("matriochka_parts/matriochka4top").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka4butt").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka4top").localPosition.z <= -0.4f) {
						// The fourth layer is the last, so the palette is unlocked here and the
						// doll counts as fully open.
						changePalette ();
						matriochkaPartMoving = false;
						matriochkaOpening = false;
						matriochkaOpen = true;
					}
				} else {
					// No layer is left to open, so the opening flag is dropped.
					matriochkaOpening = false;
				}
			} else if (matriochkaClosing && matriochkaPartMoving) {
				// Closing runs in reverse, layer 4 first; a frame step can overshoot zero, so the
				// pieces are then set to exactly zero.
				if (transform.Find ("matriochka_parts/matriochka4top").localPosition.z < 0f) {
					transform.Find ("matriochka_parts/matriochka4top").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka4butt").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka4top").localPosition.z > 0f) {
						transform.Find ("matriochka_parts/matriochka4top").localPosition = Vector3.zero;
						transform.Find ("matriochka_parts/matriochka4butt").localPosition = Vector3.zero;
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka3top").localPosition.z < 0f) {
					transform.Find ("matriochka_parts/matriochka3top").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka3butt").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka3top").localPosition.z > 0f) {
						transform.Find ("matriochka_parts/matriochka3top").localPosition = Vector3.zero;
						transform.Find ("matriochka_parts/matriochka3butt").localPosition = Vector3.zero;
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka2top").localPosition.z < 0f) {
					transform.Find ("matriochka_parts/matriochka2top").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka2butt").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka2top").localPosition.z > 0f) {
						transform.Find ("matriochka_parts/matriochka2top").localPosition = Vector3.zero;
						transform.Find ("matriochka_parts/matriochka2butt").localPosition = Vector3.zero;
						matriochkaPartMoving = false;
					}
				} else if (transform.Find ("matriochka_parts/matriochka1top").localPosition.z < 0f) {
					transform.Find ("matriochka_parts/matriochka1top").Translate (Vector3.forward * Time.deltaTime * 3f, Space.Self);
					transform.Find ("matriochka_parts/matriochka1butt").Translate (-Vector3.forward * Time.deltaTime * 3f, Space.Self);
					if (transform.Find ("matriochka_parts/matriochka1top").localPosition.z > 0f) {
						transform.Find ("matriochka_parts/matriochka1top").localPosition = Vector3.zero;
						transform.Find ("matriochka_parts/matriochka1butt").localPosition = Vector3.zero;
						matriochkaPartMoving = false;
						// Only once layer 1 has closed does the doll count as closed, so the
						// clicks in between keep closing it.
						matriochkaClosing = false;
						matriochkaOpen = false;
					}
				} else {
					matriochkaClosing = false;
				}
			}
		}
	}

	/// <summary>
	/// Plays one channel as a frame sequence: channel 1 shows a frame every 0.04 s and then marks
	/// the tv idle, while channel 2 (second folder, 0.1 s) and channel 3 (fourth folder, 0.15 s)
	/// chain into channel 1 when done.
	/// </summary>
	IEnumerator animTV (int channel)
	{
		if (channel == 1) {
			for (int i = 0; i < tvScreens1.Length; i++) {
				transform.Find ("TVscreen").GetComponent<Renderer> ().material.mainTexture = tvScreens1 [i];
				yield return new WaitForSeconds (0.04f);
			}

			tvIsPlaying = false;
			StopCoroutine ("animTV");
		}

		if (channel == 2) {
			for (int i = 0; i < tvScreens2.Length; i++) {
				transform.Find ("TVscreen").GetComponent<Renderer> ().material.mainTexture = tvScreens2 [i];
				yield return new WaitForSeconds (0.1f);
			}
			StartCoroutine (animTV (1));
		}

		if (channel == 3) {
			for (int i = 0; i < tvScreens4.Length; i++) {
				transform.Find ("TVscreen").GetComponent<Renderer> ().material.mainTexture = tvScreens4 [i];
				yield return new WaitForSeconds (0.15f);
			}
			StartCoroutine (animTV (1));
		}
	}

	/// <summary>
	/// Runs the reaction chosen by obj; most branches check a flag first, so a click during a
	/// running reaction does nothing.
	/// </summary>
	public void Clic ()
	{
		if (obj == "engrenage") {
			timeRotationWheel = Time.time;
			canSwitch = false;
		} else if (obj == "matriochka") {
			// A click on a fully open doll starts closing it; any other click, including one while
			// it is half open, continues opening.
			if (matriochkaOpen) {
				matriochkaClosing = true;
				matriochkaOpening = false;
				matriochkaPartMoving = true;
			} else {
				matriochkaClosing = false;
				matriochkaOpening = true;
				matriochkaPartMoving = true;
			}
		} else if (obj == "candle" && flame.enableEmission == false) {
			changePalette ();
			flame.enableEmission = true;
			stateManager.changeState ("day");
			Camera.main.GetComponent<colorCam> ().texture = linkedPalette.GetComponent<linkToPalette> ().palette;
			Camera.main.GetComponent<colorCam> ().reColor ();
			flashScript.flash (0.5f);
		} else if (obj == "tv" && tvIsPlaying == false) {
			changePalette ();
			// The int overload of Random.Range excludes its maximum, so this picks channel 2 or 3.
			StartCoroutine (animTV (UnityEngine.Random.Range (2, 4)));
            tvIsPlaying = true;
			GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.9f, 1f);
			GetComponent<AudioSource> ().Play ();
		} else if (obj == "bulb" && bulbIsPlaying == false) {
			changePalette ();
			StartCoroutine ("bulbFlicker");
			FindObjectOfType<mouseRotate> ().hasAlreadyClickedOnBulb = true;
			GetComponent<AudioSource> ().Play ();
		} else if (obj == "fireflies" && firefliesBroken == false) {
			changePalette ();
			firefliesBroken = true;
			flashScript.flash (1f);
			transform.Find ("ini").gameObject.SetActive (false);
			transform.Find ("broken").gameObject.SetActive (true);
			transform.Find ("broken").GetComponentInChildren<ParticleSystem> ().Play ();
		} else if (obj == "trumpet" || obj == "luth") {
			changePalette ();
			transform.GetComponentInChildren<Animator> ().SetTrigger ("poot");
			canSwitch = false;
			StartCoroutine ("resetCanSwitchAfterTime", 1f);

			// Checking first means unlock is only called while the achievement is still locked.
			if (obj == "luth" && !AchievementManager.get.checkIfUnlock (C.ACH_PLAY_LUTH)) {
				AchievementManager.get.unlock (C.ACH_PLAY_LUTH);
			}

			if (obj == "luth") {
				GetComponent<AudioSource> ().Play ();
			}
		} else if (obj == "grillpain") {
			// Each bread piece is detached so it moves free of the toaster; Reset reparents the
			// bodies listed in rigidbodiesArray.
			foreach (jumpyBread JB in transform.GetComponentsInChildren<jumpyBread>()) {
				JB.jump ();
				JB.transform.parent = null;
			}

			transform.GetComponentInChildren <grillPainHandle> ().jump ();
		} else if (obj == "pillBox") {
			// Toggles the box open and closed; opening releases every child pill and blocks
			// switching until the box is closed again.
			if (firefliesBroken == false) {
				firefliesBroken = true;
				GetComponent<Animator> ().SetTrigger ("open");
				canSwitch = false;
				foreach (pillScript PS in GetComponentsInChildren<pillScript>())
				{
					PS.transform.parent = null;
					PS.activate ();
				}

				if (!AchievementManager.get.checkIfUnlock (C.ACH_PILLS)) {
					AchievementManager.get.unlock (C.ACH_PILLS);
				}
			} else {
				firefliesBroken = false;
				GetComponent<Animator> ().SetTrigger ("close");
				canSwitch = true;
			}
		} else if (obj == "alarmClock") {
			// Reacts only while the clock is blinking; Reset turns blinking back on.
			if (GetComponent<alarmClockBlink> ().blinking == true) {
				GetComponent<alarmClockBlink> ().blinking = false;
				//turn to light colors
				Camera.main.GetComponent<colorCam> ().texture = linkedPalette.parent.Find("default").GetComponent<linkToPalette>().palette;
				Camera.main.GetComponent<colorCam> ().reColor ();
				stateManager.changeState("day");
				flashScript.flash (0.5f);

				//stop blink sound
				GetComponent<AudioSource>().Stop();

				//play tic tac
				GameObject.Find("digits").GetComponent<AudioSource>().Play();

				//restart the computer music
				AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Play();

				//hide kaleido
				Kaleidoscope.get.hide ();
			}
		} else if (obj == "keyBox") {
			// The first click opens the box; later clicks make the exhaust cough.
			if (!boxOpened) {
				boxOpened = true;
				StartCoroutine ("openKeyBox");
				GetComponent<AudioSource> ().Play ();
			} else {
				if (!onCough) {
					// A cough needs the key switcher's monitor off and mouseRotate.canTurn set;
					// onCough then blocks another one for 2.5 s, which covers both punches and the
					// second smoke burst.
					if (GetComponentInChildren<keySwitcher> ().monitor == false && mouseRotate.canTurn) {
						onCough = true;
						float scaleTemp = transform.Find("exhaust").localScale.x;
						Debug.Log("scaleTemp = " + scaleTemp);
						// Two scale punches: a strong one after 0.1 s lasting 1 s, then a weaker
						// one after 1.6 s lasting 0.5 s.
						transform.Find ("exhaust").DOPunchScale (new Vector3 (-0.15f, -0.35f, -0.35f), 1f, 6, 0.035f).SetDelay (0.1f);
						transform.Find("exhaust").GetComponent<AudioSource>().Play();
						transform.Find("exhaust").DOPunchScale (new Vector3 (-0.1f, -0.25f, -0.25f), 0.5f, 5, 0.035f).SetDelay (1.6f);

						var smoke = transform.Find ("exhaust/smoke").GetComponent<ParticleSystem> ();
						smoke.Play ();
						// The smoke plays again after 1.85 s for a second puff; the final true
						// makes the delay ignore Time.timeScale.
						DOVirtual.DelayedCall (1.85f, smoke.Play, true);

						DOVirtual.DelayedCall(2.5f, resetCough, true);
					}
				}
			}
		} else if (obj == "keyboard") {
			// Plays the keyboard animation and blocks another one for 2 seconds.
			if (canSwitch) {
				GetComponentInChildren<Animator>().SetTrigger("poot");
				canSwitch = false;
				StartCoroutine("resetCanSwitch", 2f);
			}
		} else if (obj == "dumpster") {
			// Clicks during the cooldown are dropped; resetting the timer makes Update count up
			// again.
			if (!okClic) {
				return;
			}

			okClic = false;
			timerClic = 0f;

			// Spawns a paper at a fixed world point with random rotation, spin and size; the
			// upward force is 6000 times a factor from 0.65 to 1.35, so a factor of 0.8 gives
			// 4800.
			GameObject go = Instantiate (paperPrefab);
			go.transform.position = new Vector3 (0f, -3.26f, -8.83f);
			go.transform.eulerAngles = new Vector3 (UnityEngine.Random.Range (0f, 360f), UnityEngine.Random.Range (0f, 360f), UnityEngine.Random.Range (0f, 360f));
			go.GetComponent<Rigidbody> ().AddForce (new Vector3 (UnityEngine.Random.Range (-1400f, 1400f), 6000f * UnityEngine.Random.Range (0.65f, 1.35f), 3500f * UnityEngine.Random.Range (0.65f, 1.35f)));
			go.GetComponent<Rigidbody> ().AddTorque (UnityEngine.Random.Range (0f, 300f), UnityEngine.Random.Range (0f, 300f), UnityEngine.Random.Range (0f, 300f));
			float scaleTemp = UnityEngine.Random.Range (0.65f, 0.85f);
			go.transform.localScale = new Vector3 (scaleTemp, scaleTemp, scaleTemp);

			GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range(0.7f, 1.1f);
			GetComponent<AudioSource> ().Play();

			// Every spawned paper stays in this list.
			tabPaper.Add (go);
		} else if (obj == "foodPlate") {
			// Each click hides the next item in the order steak, potato, mash, bread, vege and
			// plays its particles, allowing switching from the fourth on; from the sixth click,
			// the default case does nothing while stateFood keeps counting until Reset.
			switch (stateFood) {
			case 0:
				GameObject.Find ("foodPlate_steak").GetComponent<MeshRenderer> ().enabled = false;
				GameObject.Find ("foodPlate_steak").GetComponentInChildren<ParticleSystem> ().Play ();
				GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.7f, 1.1f);
				GetComponent<AudioSource> ().Play ();
				break;
			case 1:
				GameObject.Find ("foodPlate_potato").GetComponent<MeshRenderer> ().enabled = false;
				GameObject.Find ("foodPlate_potato").GetComponentInChildren<ParticleSystem> ().Play ();
				GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.7f, 1.1f);
				GetComponent<AudioSource> ().Play ();
				break;
			case 2:
				GameObject.Find ("foodPlate_mash").GetComponent<MeshRenderer> ().enabled = false;
				GameObject.Find ("foodPlate_mash").GetComponentInChildren<ParticleSystem> ().Play ();
				GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.7f, 1.1f);
				GetComponent<AudioSource> ().Play ();
				break;
			case 3:
				GameObject.Find ("foodPlate_bread").GetComponent<MeshRenderer> ().enabled = false;
				GameObject.Find ("foodPlate_bread").GetComponentInChildren<ParticleSystem> ().Play ();
				GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.7f, 1.1f);
				GetComponent<AudioSource> ().Play ();
				canSwitch = true;
				break;
			case 4:
				GameObject.Find ("foodPlate_vege").GetComponent<MeshRenderer> ().enabled = false;
				GameObject.Find ("foodPlate_vege").GetComponentInChildren<ParticleSystem> ().Play ();
				GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (0.7f, 1.1f);
				GetComponent<AudioSource> ().Play ();
				canSwitch = true;
				break;
			default:
				break;
			}

			stateFood++;
		}
	}

	/// <summary>
	/// Called by the delayed call scheduled in the cough, 2.5 s after it starts.
	/// </summary>
	void resetCough() {
		onCough = false;
	}

	/// <summary>
	/// Restores the object's starting look and, for most branches, clears the flags Clic checks so
	/// the reaction can run again.
	/// </summary>
	public void Reset ()
	{
		if (obj == "candle" && flame.enableEmission == true) {
			flame.enableEmission = false;
		} else if (obj == "matriochka") {
			matriochkaClosing = false;
			matriochkaOpening = false;
			matriochkaOpen = false;
			matriochkaPartMoving = false;

			transform.Find ("matriochka_parts/matriochka1top").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka1butt").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka2top").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka2butt").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka3top").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka3butt").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka4top").localPosition = Vector3.zero;
			transform.Find ("matriochka_parts/matriochka4butt").localPosition = Vector3.zero;
		} else if (obj == "tv") {
			//condition permettant juste de restart une anim si le tv zoom arrive pendant cette anim
			if (Time.timeSinceLevelLoad > 1f) {
				// Cancels any clip still running and shows channel 1 again, which keeps the tv
				// busy until that clip ends.
				StopAllCoroutines ();
				StartCoroutine (animTV (1));
                tvIsPlaying = true;
			}
		} else if (obj == "fireflies") {
			if (firefliesBroken == true) {
				firefliesBroken = false;
				transform.Find ("broken").GetComponentInChildren<ParticleSystem> ().Stop ();
				transform.Find ("broken").GetComponentInChildren<ParticleSystem> ().Clear ();
				transform.Find ("ini").gameObject.SetActive (true);
				transform.Find ("broken").gameObject.SetActive (false);
			}
		} else if (obj == "grillpain") {
			// Puts every listed bread body back under the toaster and resets it along with the
			// handle.
			foreach (Rigidbody rb in GetComponent<rigidbodiesArray> ().rbodies) {
				rb.transform.parent = transform;
				rb.GetComponent<jumpyBread> ().reset ();
			}

			transform.GetComponentInChildren <grillPainHandle> ().reset ();
		} else if (obj == "pillBox") {
			foreach (Rigidbody rbody in GetComponent<rigidbodiesArray> ().rbodies) {
				// Clearing the open flag lets the next click open the box again; each pill is put
				// back under the box and reset.
				firefliesBroken = false;

				rbody.transform.parent = transform;

				rbody.GetComponent<pillScript> ().Reset ();
			}
		}else if (obj == "alarmClock"){
			GetComponent<alarmClockBlink> ().blinking = true;
		}else if (obj == "keyBox") {
			// Undoes openKeyBox: both halves return to the origin at full scale with no rotation,
			// the key switcher is reset, and the next click opens the box again.
			transform.Find ("boxTop").localPosition = Vector3.zero;
			transform.Find ("boxBtm").localPosition = Vector3.zero;

			transform.Find ("boxTop").localScale = Vector3.one;
			transform.Find ("boxBtm").localScale = Vector3.one;

			transform.Find ("boxTop").localRotation = Quaternion.identity;
			transform.Find ("boxBtm").localRotation = Quaternion.identity;

			GetComponentInChildren<keySwitcher> ().reset ();

			boxOpened = false;
		} else if (obj == "door") {
			transform.GetComponentInChildren<Animator> ().SetTrigger ("reset");
			doorOpened = false;
		} else if (obj == "foodPlate") {
			GameObject.Find ("foodPlate_steak").GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("foodPlate_potato").GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("foodPlate_mash").GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("foodPlate_bread").GetComponent<MeshRenderer> ().enabled = true;
			GameObject.Find ("foodPlate_vege").GetComponent<MeshRenderer> ().enabled = true;
			// Back to the first state: no item eaten and switching blocked.
			canSwitch = false;
			stateFood = 0;
		}
	}

	/// <summary>
	/// Does all its work in its first frame, toggling between dream and day: leaving dream
	/// recolours the camera with the sibling skin palette and resumes the music, while entering
	/// dream uses this bulb's linked palette and pauses it.
	/// </summary>
	IEnumerator bulbFlicker ()
	{
		FindObjectOfType<cursorColor> ().hide ();

		bulbIsPlaying = true;
		canSwitch = false;

		if (stateManager.currentState == "dream") {
			Camera.main.GetComponent<colorCam> ().texture = linkedPalette.parent.Find("skin").GetComponent<linkToPalette>().palette;
			Camera.main.GetComponent<colorCam> ().reColor ();
			flashScript.flash (0.5f);
			stateManager.changeState ("day");
			AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().UnPause();
		} else {
			Camera.main.GetComponent<colorCam> ().texture = linkedPalette.GetComponent<linkToPalette> ().palette;
			Camera.main.GetComponent<colorCam> ().reColor ();
			flashScript.flash (0.5f);
			stateManager.changeState ("dream");
			AchievementManager.get.transform.Find("MusicAppart").GetComponent<AudioSource>().Pause();
		}

		// Copies the bulb's current texture onto the shared light material and gives the
		// bulb_light child the same material as the bulb.
		bulbLightMat.SetTexture ("_MainTex", GetComponent<Renderer> ().sharedMaterial.mainTexture);

		Renderer _bulb = transform.Find ("bulb_light").GetComponent<Renderer> ();
		_bulb.sharedMaterial = GetComponent<Renderer> ().sharedMaterial;

		bulbIsPlaying = false;
		canSwitch = true;

		yield return null;
	}

	/// <summary>
	/// Started by name from the instrument branch, it re-enables switching after the given delay.
	/// </summary>
	IEnumerator resetCanSwitchAfterTime (float _duration)
	{
		yield return new WaitForSeconds (_duration);

		canSwitch = true;
	}

	/// <summary>
	/// Unlocks the linked palette on this object's first reaction only.
	/// </summary>
	void changePalette ()
	{
		if (!hasBeenUnlocked) {
			hasBeenUnlocked = true;
			linkedPalette.GetComponent<linkToPalette> ().unlock (true);
		}
	}

	/// <summary>
	/// Clears the pill box open flag and allows switching again.
	/// </summary>
	void resetPills ()
	{
		canSwitch = true;
		firefliesBroken = false;
	}

	/// <summary>
	/// Opens the key box in two phases of one second each: the halves slide apart, then shrink to
	/// nothing.
	/// </summary>
	IEnumerator openKeyBox ()
	{
		float temps = Time.time;

		Transform boxTop = transform.Find ("boxTop");
		Transform boxBtm = transform.Find ("boxBtm");

		// Both halves are detached during the animation and put back under the box at the end.
		boxTop.parent = null;
		boxBtm.parent = null;

		while (Time.time - temps < 1f) {
			// Each frame moves by 10 times the change in the square root of elapsed time plus
			// 0.01, so the halves slow down and travel roughly 10 × (√1.01 − √0.01), about 9 units
			// each; Max keeps the root of the first frame's earlier time from going negative.
			boxTop.Translate (Vector3.forward * 10 * (Mathf.Sqrt (Time.time - temps + 0.01f) - Mathf.Sqrt (Mathf.Max (0f, Time.time - Time.deltaTime - temps + 0.01f))));
			boxBtm.Translate (-Vector3.forward * 10 * (Mathf.Sqrt (Time.time - temps + 0.01f) - Mathf.Sqrt (Mathf.Max (0f, Time.time - Time.deltaTime - temps + 0.01f))));
			yield return null;
		}

		//nécessaire car monitor est remis à false durant le translate
		GetComponentInChildren<keySwitcher> ().monitor = true;

		temps = Time.time;

		while (Time.time - temps < 1f) {
			// Scale follows elapsed time squared, so the halves shrink slowly at first: at 0.5 s
			// they are at 0.75 of full size.
			boxTop.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, Mathf.Pow (Time.time - temps, 2));
			boxBtm.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, Mathf.Pow (Time.time - temps, 2));
			yield return null;
		}

		// The loop ends on the first frame after one second, so the scale is set to exactly zero
		// before the halves are reparented.
		boxTop.localScale = Vector3.zero;
		boxBtm.localScale = Vector3.zero;

		boxTop.parent = transform;
		boxBtm.parent = transform;
	}

	/// <summary>
	/// Started by name from the keyboard branch with a 2 s delay, after which switching is allowed
	/// again.
	/// </summary>
	IEnumerator resetCanSwitch (float timeReset)
	{
		yield return new WaitForSeconds (timeReset);

		canSwitch = true;
	}
}
