/*
 * Keeps two objects in opposite visibility: the first is shown only when the current state string
 * matches stateToActivateObj, and the optional second is shown otherwise. Both start in the
 * not-matching arrangement.
 */
using UnityEngine;

public class activateOrDesactivateGo : MonoBehaviour
{
	public GameObject objectToActivate;
	public GameObject objectToDisactivate;

	public string stateToActivateObj = "day";




	void Start ()
    {
		objectToActivate.SetActive(false);
		if(objectToDisactivate != null)
		{	objectToDisactivate.SetActive(true);	}
	}


	public void activate(bool yesRno)
    {
		if(yesRno == false)
		{
			objectToActivate.SetActive(false);
			if(objectToDisactivate != null)
			{	objectToDisactivate.SetActive(true);	}
		}
		else
		{
			objectToActivate.SetActive(true);
			if(objectToDisactivate != null)
			{	objectToDisactivate.SetActive(false);	}
		}
	}


	//_state = jour, semaine, mois, etc
	public void checkUpdate(string _state)
    {
		// Exact, case-sensitive comparison; any other state, including null, takes the false
		// branch.
		if(_state==stateToActivateObj)
		{	activate(true);	}
		else
		{	activate(false);	}
	}

}
