/*
 * While visible, each frame uniformly rescales the object to between half and one and a half times
 * its starting x scale. It also sets a random z angle from 0 to 90 degrees, and each effect can be
 * switched off.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class RandomScaleRotate : MonoBehaviour
{
	private Vector3 angles;
	private float scale;
	
	public bool randomRotate = true;
	public bool randomScale = true;

	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}

	void Start ()
	{
		angles = transform.localEulerAngles;
		scale = transform.localScale.x;
		enabled = false;
	}
	
	void Update ()
	{
		if(randomScale)
		{
			transform.localScale = Vector3.one * scale * UnityEngine.Random.Range(0.5f, 1.5f);
		}
		if(randomRotate)
		{
			angles.z = UnityEngine.Random.Range(0f, 90f);
			transform.localEulerAngles = angles;
		}
	}
}
