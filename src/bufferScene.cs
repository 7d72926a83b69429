/*
 * Immediately loads the scene at build index 0 when started.
 */
using UnityEngine;

public class bufferScene : MonoBehaviour
{
	void Start()
    {
		Application.LoadLevel(0);
	}

}
