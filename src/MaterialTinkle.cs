/*
 * While the mesh is visible, alternates short flickers with rest periods. For tinkleTime seconds
 * the material color ping-pongs between colorStart and colorEnd, then it holds colorEnd for
 * dimTime seconds and repeats.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MaterialTinkle : MonoBehaviour
{
	public Color colorStart = Color.red;
	public Color colorEnd = Color.green;

	private float tinkleElapsed = 0.0f;
	private float dimElapsed = 0.0f;
	public float tinkleTime = 0.1f;
	public float dimTime = 1.0f;
	private bool dimming = true;
	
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
		enabled = false;
    }
 
    void Update()
    {
		if(dimElapsed > 0.0f)
		{
			dimElapsed-= Time.deltaTime;
			return;
		}
		if(dimming)
		{
			dimming = false;
			tinkleElapsed = tinkleTime;
		}
		if(tinkleElapsed > 0.0f)
		{
			// PingPong over tinkleTime, divided by tinkleTime, gives 0 to 1; with tinkleTime 0.1
			// at Time.time 0.13 it returns 0.07, so lerp is 0.7.
			float lerp = Mathf.PingPong(Time.time, tinkleTime) / tinkleTime;
			renderer.material.color = Color.Lerp(colorStart, colorEnd, lerp);
			tinkleElapsed-= Time.deltaTime;
		}else{
			dimElapsed = dimTime;
			renderer.material.color = colorEnd;
			dimming = true;
		}
    }
	
	void OnDestroy()
	{
		if(renderer.material){
			Destroy(renderer.material);
		}
	}
}
