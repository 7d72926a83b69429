/*
 * Swaps this object's mesh between a default and an alternative one, choosing the alternative when
 * the given state appears in statesToDisplayAltUv.
 */
using UnityEngine;

public class alternativeUV : MonoBehaviour
{
	public Mesh defaultMesh;
	public Mesh altMesh;
	MeshFilter meshFilt;

	public string[] statesToDisplayAltUv;


	// Use this for initialization
	void Start ()
    {
		meshFilt = transform.GetComponent<MeshFilter>();
		meshFilt.mesh = defaultMesh;
	}


	public void displayDefaultMesh()
    {
		meshFilt.mesh = defaultMesh;
	}


	public void displayAltMesh()
    {
		meshFilt.mesh = altMesh;
	}


	//_state = jour, semaine, mois, etc
	public void checkUpdate(string _state)
    {
		// Resetting first means a non-matching state, or an empty list, leaves the default mesh.
		meshFilt.mesh = defaultMesh;
		foreach(string state in statesToDisplayAltUv)
		{
			if(state==_state)
			{	meshFilt.mesh = altMesh;	}
		}
	}

}
