/*
 * Turns the object toward the main camera each frame, updating only while some camera can see its
 * mesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class LookAtCamera : MonoBehaviour
{
	void Start()
	{
		enabled = false;
	}

	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}

	void Update () {
		if (Camera.main != null){
			transform.LookAt(Camera.main.transform);
		}
	}
}
