/*
 * Tracks one unlocked flag per achievement id through a single shared instance. Unlocking sets the
 * flag, updates the achievement menu and opens it through the object rotator, then after short
 * delays highlights the chest button and plays this object's sound. Callers check the flag first,
 * since unlock replays these effects every time it is called.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class AchievementManager : MonoBehaviour
{
	public static AchievementManager get;

	public itemsList menuAchievement;

	public mainButton butChest;

	[HideInInspector] public List<bool> listAchievements;
	[HideInInspector] public int nbAchievements;




    void Awake()
    {
		// Only the first instance becomes the shared one and builds the list; later instances
		// never initialize.
		if (AchievementManager.get == null)
		{
			AchievementManager.get = this;
			AchievementManager.get.init();
		}
	}

	void init()
    {
		listAchievements = new List<bool>();
		for (int i=0; i<C.ACH_TOTAL; i++)
		{
			listAchievements.Add(false);
		}
	}

	public bool checkIfUnlock(int idAchievement)
    {
		if (idAchievement >= C.ACH_TOTAL || idAchievement < 0)
		{
			Debug.Log("Wrong achievement id :<");
			// Out-of-range ids report as unlocked, so callers that unlock only on false do nothing
			// for them.
			return true;
		}

		return listAchievements[idAchievement];
	}

	public void checkGetObject(int idObject)
    {
		switch (idObject)
		{
			case C.OBJ_CHAT:
				if (!checkIfUnlock(C.ACH_CAT_CHILL))
				{
					unlock(C.ACH_CAT_CHILL);
				}
				break;
			case C.OBJ_CHEVAL:
				if (!checkIfUnlock(C.ACH_CHEVAL_KALEIDOSCOPE))
				{
					unlock(C.ACH_CHEVAL_KALEIDOSCOPE);
				}
				break;
			default:
				return;
		}
	}

	public void unlock(int idAchievement)
    {
		if (idAchievement >= C.ACH_TOTAL || idAchievement < 0)
		{
			Debug.Log("Wrong achievement id :<");
			return;
		}

		listAchievements[idAchievement] = true;
		menuAchievement.unlockAchievement(idAchievement);


		// Needs an active object named "object" carrying mouseRotate; the coroutine is started by
		// name on that component.
		GameObject.Find("object").GetComponent<mouseRotate>().StartCoroutine("forceOpenMenu", transform);
		DOVirtual.DelayedCall(.2f, butChest.forceAchievement).SetAutoKill(true);
		DOVirtual.DelayedCall(.4f, GetComponent<AudioSource>().Play).SetAutoKill(true);
	}

}
