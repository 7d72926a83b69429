/*
 * Left-mouse dragging rotates a target transform, and this object's rotation eases toward it every
 * frame. Objects tagged trAngle act as switch points. When this object's forward is within
 * maxSwitchAngle of one and its roll off the forward plane is small, its mesh is replaced at
 * random from that point's listMeshes, provided the current mesh name is in that list.
 * hasAlreadySwitched blocks repeat switches until the object turns away from the last switch
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class mouseRotate_BACKUP : MonoBehaviour {

  public float rotationSpeed = 100;
  /// <summary>
  /// Fraction of the gap closed per frame by the rotation lerp. At 0.8, 80% is closed each frame
  /// whatever the frame rate.
  /// </summary>
  public float reactivitay = 0.8f;

  public float friction = 1;
  public Transform newTransform;
  public float rotationAccelerationX;
  public float rotationAccelerationY;
  public float maxSwitchAngle = 5f;
  public float maxTiltAngle = 0.2f;
  public float magnet = 20;
  public Transform switchRotation;

  private bool hasAlreadySwitched = false;
  private Transform lastSwitchAngle;
  private GameObject[] trAngles;
  private Plane orthoPlane;
  private List<Mesh> listMeshes = new List<Mesh>();

  private bool isMagnet = true;

  private string currentMesh = "tv";
    	

	// Use this for initialization
	void Start () {
		trAngles = GameObject.FindGameObjectsWithTag("trAngle");
    // Loads model0, model1 and so on in order, stopping at the first missing index or after 50.
    for(int _i = 0; _i < 50; _i++){
      if(Resources.Load("model"+_i, typeof(Mesh)) != null){
        listMeshes.Add(Resources.Load("model"+_i, typeof(Mesh)) as Mesh);
      } else {
        _i = 51;
      }
    }
	}

	// Update is called once per frame
	void Update () {
    // With no mouse movement or the button released, both acceleration values decay toward zero by
    // friction per second and are clamped so they don't cross it.
    if((Input.GetAxis("Mouse Y") == 0 && Input.GetAxis("Mouse X") == 0) || !Input.GetMouseButton(0)){
      if(rotationAccelerationY > 0){
        rotationAccelerationY -= friction * Time.deltaTime;
        if(rotationAccelerationY < 0){
          rotationAccelerationY = 0;
        }
      } else if(rotationAccelerationY < 0){
        rotationAccelerationY += friction * Time.deltaTime;
        if(rotationAccelerationY > 0){
          rotationAccelerationY = 0;
        }
      }
      if(rotationAccelerationX > 0){
        rotationAccelerationX -= friction * Time.deltaTime;
        if(rotationAccelerationX < 0){
          rotationAccelerationX = 0;
        }
      } else if(rotationAccelerationX < 0){
        rotationAccelerationX += friction * Time.deltaTime;
        if(rotationAccelerationX > 0){
          rotationAccelerationX = 0;
        }
      }
    }
    // Both branches apply the same drag: mouse X turns around world Y, and mouse Y turns around
    // world X with the sign inverted.
    if(Vector3.Angle(newTransform.forward, Vector3.forward) < magnet && isMagnet){
      if(Input.GetAxis("Mouse X") != 0 && Input.GetMouseButton(0)){
        newTransform.Rotate(0,  rotationSpeed * Time.deltaTime * Input.GetAxis("Mouse X"), 0, Space.World);
      }
      if(Input.GetAxis("Mouse Y") != 0 && Input.GetMouseButton(0)){
        newTransform.Rotate(-rotationSpeed * Time.deltaTime * Input.GetAxis("Mouse Y"), 0, 0, Space.World);
      }
    } else {
      if(Input.GetAxis("Mouse X") != 0 && Input.GetMouseButton(0)){
        newTransform.Rotate(0,  rotationSpeed * Time.deltaTime * Input.GetAxis("Mouse X"), 0, Space.World);
      }
      if(Input.GetAxis("Mouse Y") != 0 && Input.GetMouseButton(0)){
        newTransform.Rotate(-rotationSpeed * Time.deltaTime * Input.GetAxis("Mouse Y"), 0, 0, Space.World);
      }
    }
    // The magnet rearms only once the target is more than magnet degrees (20 by default) from
    // forward.
    if(!isMagnet && Vector3.Angle(newTransform.forward, Vector3.forward) > magnet)
      isMagnet = true;
    transform.rotation = Quaternion.Lerp(transform.rotation, newTransform.rotation, reactivitay);

    // The plane passes through the position, the position plus forward, and the position plus
    // world forward. The distance of position+right from it measures roll and is compared with
    // maxTiltAngle.
    orthoPlane = new Plane(transform.position, transform.position + transform.forward, transform.position + Vector3.forward);
    for(int i = 0 ; i < trAngles.Length ; i++){
      if(Vector3.Angle(transform.forward, trAngles[i].transform.forward) <= maxSwitchAngle &&
        Mathf.Abs(orthoPlane.GetDistanceToPoint(transform.position + transform.right)) < maxTiltAngle &&
        !hasAlreadySwitched){
        // This named switch point counts only when right.z is non-negative.
        if(trAngles[i].name == "TRangle_casserole_plant" && !(transform.right.z >= 0))
            continue;
        for(int x = 0; x < trAngles[i].GetComponent<listMeshes>().meshes.Length; x++){
          if(currentMesh == trAngles[i].GetComponent<listMeshes>().meshesNames[x]){
            
            // The new pick is uniform over every entry in the list, so it can repeat the current
            // mesh.
            int _newMesh = Random.Range(0, trAngles[i].GetComponent<listMeshes>().meshes.Length);
            GetComponent<MeshFilter>().mesh = trAngles[i].GetComponent<listMeshes>().meshes[_newMesh];
            currentMesh = trAngles[i].GetComponent<listMeshes>().meshesNames[_newMesh];

            hasAlreadySwitched = true;
            lastSwitchAngle = trAngles[i].transform;
            isMagnet = false;
            // break exits only the inner loop; later switch points are held off by
            // hasAlreadySwitched.
            break;
          }
        }
      }
    }

    // Turning more than maxSwitchAngle away from the last switch point allows switching again.
    if(hasAlreadySwitched && 
      Vector3.Angle(transform.forward, lastSwitchAngle.forward) > maxSwitchAngle){
        hasAlreadySwitched = false;
      }
	}
}
