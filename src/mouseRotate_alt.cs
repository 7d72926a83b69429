/*
 * Spins a Rigidbody with torque from mouse drags. Each time its forward axis enters the switch
 * cone around world forward, its MeshFilter gets a random mesh from those loaded at Start.
 * hasAlreadySwitched allows one swap per entry into the cone.
 */
using UnityEngine;

using System.Collections.Generic;

public class mouseRotate_alt : MonoBehaviour
{
    public float rotationSpeed = 100;
    public float reactivitay = 0.8f;
    public Transform newTransform;
    public Transform switchRotation;

    List<Mesh> listMeshes = new List<Mesh>();

    public float maxSwitchAngle = 5;

    public float magnet = 20;
    bool isMagnet = true;

    bool hasAlreadySwitched;

	// Use this for initialization
	void Start ()
	{
        // Loads "model0", "model1" and so on from Resources, at most 50. It stops at the first
        // missing name, so numbers after a gap are never loaded.
        for (int i = 0; i < 50; i++)
        {
            if (Resources.Load("model" + i, typeof(Mesh)) != null)
            {
                listMeshes.Add(Resources.Load("model" + i, typeof(Mesh)) as Mesh);
            }
            else
            {
                i = 51;
            }
        }
	}


    void FixedUpdate()
    {
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            if (Input.GetMouseButton(0))
            {
                GetComponent<Rigidbody>().AddTorque(new Vector3(-rotationSpeed * Time.fixedDeltaTime * Input.GetAxis("Mouse Y"), rotationSpeed * Time.fixedDeltaTime * Input.GetAxis("Mouse X"), 0));
            }
        }
                
        // The entry cone widens by 0.1° per unit of mouse axis, e.g. axes 2 and -1 add 0.3°.
        // Rearming uses the plain maxSwitchAngle.
        if (Vector3.Angle(transform.forward, Vector3.forward) <= maxSwitchAngle+0.1*(Mathf.Abs(Input.GetAxis("Mouse X"))+Mathf.Abs(Input.GetAxis("Mouse Y"))) && !hasAlreadySwitched)
        {
           
            
            GetComponent<MeshFilter>().mesh = listMeshes[Random.Range(0, listMeshes.Count)];
            hasAlreadySwitched = true;
            isMagnet = false;

        }

        if (Vector3.Angle(transform.forward, Vector3.forward) > maxSwitchAngle && hasAlreadySwitched)
        {

            hasAlreadySwitched = false;
        }
    }
}
