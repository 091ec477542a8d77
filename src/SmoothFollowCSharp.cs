using UnityEngine;

/// <summary>
/// Runs in LateUpdate so the camera follows the target's position after every Update has moved it
/// this frame.
/// </summary>
[AddComponentMenu("Camera-Control/Smooth Follow")]

public class SmoothFollowCSharp : MonoBehaviour{

	public Transform target;
	public float distance = 6.0f;
	public float height = 1.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	private Vector3 wantedPosition;
	float usedDistance;
	
	

	public GameObject tempObj;
	
	void Start()
	{
		
	}
	
	void LateUpdate () {
		// The target is taken from tempObj every frame, so tempObj must be assigned. Setting
		// target alone is overwritten.
		target = tempObj.transform;
		// Early out if we don't have a target
		if (!target)
			return;
		
		// LerpAngle below takes the short way round: from 350 to 10 degrees it moves through 20
		// degrees, not 340.
		float wantedRotationAngle = target.eulerAngles.y;
		
		float wantedHeight = target.position.y + height;
		
		
		
		
		
		
		float currentRotationAngle = transform.eulerAngles.y;
		
		
		float currentHeight = transform.position.y;
		
		
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		

		wantedPosition = target.position;
		// Uses the damped height, not the target's own height, so vertical jumps are smoothed.
		wantedPosition.y = currentHeight;
		
		
		
		wantedPosition += Quaternion.Euler(0, currentRotationAngle, 0) * new Vector3(0, 0, -distance);
		
		
		transform.position = wantedPosition;
		
		// Always look at the target
		transform.LookAt (target);
			
	}
}
