using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]	// Optimization
public class SwingRotate : MonoBehaviour
{
	public Vector3 speed = Vector3.up;			// Rotation speed per axis
	public float angle = 90.0f;					// Rotation angle amplitude to each side
	
	void OnBecameVisible ()
	{
  		enabled = true;
	}

	void OnBecameInvisible ()
	{
  		enabled = false;
	}   

	void Start ()
	{
  		// Disabled until visible; OnBecameVisible turns Update on, so swinging happens only while
  		// on screen.
  		enabled = false;
	}

	void Update ()
	{
		// Swing; If too big, revert velocity direction
		if (transform.eulerAngles.magnitude > angle || transform.eulerAngles.magnitude < -angle)
			speed = -1.0f * speed;

		// Rotate
		transform.Rotate( speed * Time.deltaTime );	
	}
}
