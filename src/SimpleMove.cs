/*
 * While visible, moves the object by direction per second for lifetime seconds. When looping, it
 * then either reverses direction to swing back and forth or snaps back to its starting position;
 * otherwise it stops updating.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SimpleMove : MonoBehaviour
{
	public bool loop = true;
	public bool swing = true;
	public float lifetime = 0.0f;
	public Vector3 direction;
	
	private float leftTime = 0.0f;
	private Vector3 originalPosition;
	
	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}
 
	void Start()
	{
		leftTime = lifetime;
		originalPosition = transform.position;
		enabled = false;
	}
 
	void Update()
	{
		if(leftTime > 0.0f)
		{
			transform.position += direction * Time.deltaTime;
			leftTime-= Time.deltaTime;
		}else{
			if(loop)
			{
				if(swing){
					direction = direction * -1.0f;
				}else{
					transform.position = originalPosition;
				}
				leftTime = lifetime;
			}else
			{
				enabled = false;
			}
		}
	}
}
