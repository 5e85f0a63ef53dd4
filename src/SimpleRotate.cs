using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]	// Optimization
public class SimpleRotate : MonoBehaviour 
{
	private Vector3 originalScale;

	public Vector3 speed = Vector3.right;	// Rotation speed per axis
	
	public float pulsar = 2.0f;				// Pulsation; Careful with too big numbers, or the professor Calculus will scold you.... Very severly....
	public float minScale = 1.0f;			// Minimum pulse scaling
	public float maxScale = 2.0f;			// Maximum pulse scaling

	void  Start ()
	{
		originalScale = transform.localScale;
  		// Starts disabled so Update runs only while a camera sees the renderer; the visibility
  		// callbacks switch it on and off.
  		enabled = false;
	}

	void OnBecameVisible ()
	{
  		enabled = true;
	}

	void OnBecameInvisible ()
	{
  		enabled = false;
	}   

	void  Update ()
	{
		transform.Rotate(speed * Time.deltaTime );		// Rotate

		// Pulsate
		if (pulsar > 0.0f)	
		{
			// Sine wave centred on the min/max average, so scale stays within minScale to
			// maxScale. With 1 and 2 it is 0.5*sin + 1.5, giving 1 to 2.
			float pulso = (((maxScale - minScale) * Mathf.Sin(Time.time * pulsar)) / 2.0f ) + ((maxScale + minScale) / 2.0f);
			transform.localScale = originalScale * pulso;
		}
	}
}
