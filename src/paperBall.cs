/*
 * Removes the ball seven seconds after it starts. On its first trigger contact it plays its sound
 * at a random pitch and unlocks the ACH_BASKET_PAPER achievement if it is still locked.
 */
using UnityEngine;

public class PaperBall : MonoBehaviour
{
	float timerMax;
	float timer;

	bool okTrigger;



	void Start()
    {
		timerMax = 7;
		timer = 0;

		okTrigger = false;
	}
	
	// Update is called once per frame
	void Update()
    {
		if (timer >= timerMax)
		{
			Destroy(this.gameObject);
		}
		else
		{
			timer += Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider trigger)
    {
		if (okTrigger) return;
		GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.1f);
		GetComponent<AudioSource>().Play();
		// Later trigger contacts are ignored, so the sound and the unlock check run once per ball.
		okTrigger = true;
		if (!AchievementManager.get.checkIfUnlock(C.ACH_BASKET_PAPER))
		{
			AchievementManager.get.unlock(C.ACH_BASKET_PAPER);
		}
	}

}
