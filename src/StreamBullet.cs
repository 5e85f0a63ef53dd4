using UnityEngine;

public class StreamBullet : AbstractBullet 
{
	private Vector3 originalScale;
	private Vector3 scale;

	void Start () 
	{
		originalScale = transform.localScale;
	}

	protected override void AfterEnabled()
	{
		// Reset on every enable so a reused bullet starts at its original length. The first enable
		// runs before Start, so it takes the original scale itself.
		if (originalScale == Vector3.zero) originalScale = transform.localScale;
		spawnTime = Time.time;
		scale = originalScale;
		transform.localScale = originalScale;
	}
	
	protected override void OnUpdate()
	{
		// The beam stretches along local z by speed units per second.
		scale.z += speed * Time.deltaTime;
		tr.localScale = scale;
	}
}
