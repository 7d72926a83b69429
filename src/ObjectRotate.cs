using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
	/// <summary>
	/// Holds only an id; Start and Update are empty.
	/// </summary>
	public int id;

	// Use this for initialization
	void Start ()
    {}
	
	// Update is called once per frame
	void Update ()
    {}
}
