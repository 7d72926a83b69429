/*
 * Blinks the renderer of the child named digits, toggling it every freq seconds while blinking is
 * set and keeping it visible otherwise.
 */
using UnityEngine;
using System.Collections;

public class alarmClockBlink : MonoBehaviour
{
	Renderer digits;
	public bool blinking = true;
	public float freq = .5f;



	void Start ()
    {
		digits = transform.Find("digits").GetComponent<Renderer>();
		StartCoroutine("blink");
	}



	IEnumerator blink()
    {
		while (true)
		{
			if(blinking)
			{
				digits.enabled = !digits.enabled;
			}
			else if(digits.enabled == false)
			{
				digits.enabled = true;
			}

			// freq is read on each pass, so a change takes effect after the current wait.
			yield return new WaitForSeconds(freq);
		}
	}

}
