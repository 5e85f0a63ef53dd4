/*
 * Keeps a line renderer between two stored points, refreshed in the base-class update hook, with a
 * random horizontal texture offset on each call.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineBullet : AbstractBullet
{
	private LineRenderer lineRenderer;
	private Vector3	startPoint;
	private Vector3 endPoint;
	private Vector3 zapNoise = Vector3.zero;
	private Vector2 offset= Vector2.zero;

	void Start()
	{
		lineRenderer = GetComponent<LineRenderer>();
	}

	public void SetPositions(Vector3 start, Vector3 end)
	{
		startPoint = start;
		endPoint = end;
	}

	protected override void OnUpdate()
	{
		zapNoise = transform.rotation * zapNoise;
		lineRenderer.SetPosition(0, startPoint);
		lineRenderer.SetPosition(1, endPoint + zapNoise);
		offset.x = Random.value;
		// sharedMaterial is the material asset itself, so this offset shows on every renderer that
		// shares it.
		lineRenderer.sharedMaterial.mainTextureOffset = offset;
	}
}
