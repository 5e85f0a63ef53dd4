/*
 * Scrolls the main texture vertically while the mesh is visible, and destroys its own material
 * instance when the object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MaterailMove : MonoBehaviour
{
	public float speed = 0.1f;
	private Vector2 offset= Vector2.zero;
	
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

	void Update()
	{
		// Wraps the offset into 0 to 1; speed 0.1 at 12 seconds gives 1.2 % 1 = 0.2.
		offset.y = Time.time  * speed % 1.0f;
		renderer.material.SetTextureOffset("_MainTex", offset);
    }

	void OnDestroy()
	{
		if(renderer.material){
			Destroy(renderer.material);
		}
	}
}
