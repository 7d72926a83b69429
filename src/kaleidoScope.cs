/*
 * Drives a kaleidoscope quad through a single shared instance. show turns its renderers on and the
 * two gradient sprites off, hide does the reverse, and both reset the quad to the same
 * orientation. While shown, dragging with the left mouse button spins the quad about its Z axis,
 * and a slow drift keeps it turning each frame in the last drag direction.
 */
using UnityEngine;

using DG.Tweening;

public class Kaleidoscope : MonoBehaviour
{
	public static Kaleidoscope get;

	public Transform quadKalei;
	public Transform backgroundKalei;
	public float speedRotation = 8;

	public GameObject gradient1;
	public GameObject gradient2;

	private bool isOn;
	
	/// <summary>
	/// Sign of the last drag, plus or minus one; it starts at 1 so the drift turns positive before
	/// any drag.
	/// </summary>
	float sensRotation;




	// Use this for initialization
    void Awake() 
    {
		DOTween.SetTweensCapacity(999999, 100);
	}
	
	void Start()
    {
		// Only the first instance becomes shared and hides its renderers; this runs in Start,
		// after every Awake.
		if (Kaleidoscope.get == null)
		{
			Kaleidoscope.get = this;
			Kaleidoscope.get.init();
		}
	}

	void init()
    {
		isOn = false;

		sensRotation = 1;

		quadKalei.GetComponent<MeshRenderer>().enabled = false;
		backgroundKalei.GetComponent<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update()
    {
		if (isOn)
		{
			//déplacement souris
			if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
			{
				//si on clic sur l'écran
				if (Input.GetMouseButton(0))
				{
					//recupère le déplacement
					float xRotation = Input.GetAxis("Mouse X");
					float yRotation = Input.GetAxis("Mouse Y");
					
					Vector2 vrotation = new Vector2(xRotation, yRotation);

					//si on a bougé plus en y : sens selon y
					if (Mathf.Abs(Input.GetAxis("Mouse Y")) >= Mathf.Abs(Input.GetAxis("Mouse X")))
					{
						sensRotation = Mathf.Sign(Input.GetAxis("Mouse Y"));
						quadKalei.Rotate(new Vector3(0, 0, vrotation.magnitude*speedRotation*sensRotation));
					}
					else//sinon sens selon x
					{
						sensRotation = Mathf.Sign(Input.GetAxis("Mouse X"));
						quadKalei.Rotate(new Vector3(0, 0, vrotation.magnitude*speedRotation*sensRotation));
					}
				}
			}
			// Runs every frame while on, with or without input: 0.01 times 8 gives 0.08 degrees
			// per frame in the stored direction.
			quadKalei.Rotate(new Vector3(0, 0, 0.01f*speedRotation*sensRotation));
		}
	}

	

	public void show()
	{
		isOn = true;

		quadKalei.GetComponent<MeshRenderer>().enabled = true;
		backgroundKalei.GetComponent<MeshRenderer>().enabled = true;

		quadKalei.transform.eulerAngles = new Vector3(0f,180f,116f);

		gradient1.GetComponent<SpriteRenderer>().enabled = false;
		gradient2.GetComponent<SpriteRenderer>().enabled = false;
	}


	public void hide()
    {
		isOn = false;
		
		quadKalei.GetComponent<MeshRenderer>().enabled = false;
		backgroundKalei.GetComponent<MeshRenderer>().enabled = false;
		
		quadKalei.transform.eulerAngles = new Vector3(0f,180f,116f);

		gradient1.GetComponent<SpriteRenderer>().enabled = true;
		gradient2.GetComponent<SpriteRenderer>().enabled = true;
	}

}
