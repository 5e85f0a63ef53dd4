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
		// Swing; If too big to either side, revert velocity direction back towards zero
		Vector3 swing = new Vector3(Mathf.DeltaAngle(0, transform.eulerAngles.x), Mathf.DeltaAngle(0, transform.eulerAngles.y), Mathf.DeltaAngle(0, transform.eulerAngles.z));
		if (swing.magnitude > angle && Vector3.Dot(swing, speed) > 0)
			speed = -1.0f * speed;

		// Rotate
		transform.Rotate( speed * Time.deltaTime );	
	}
}
