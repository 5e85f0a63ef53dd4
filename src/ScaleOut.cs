/*
 * Each time the object is enabled, it tweens from its original scale toward scale over time. The
 * alpha fades to 0.1 over the last fadeRate share of that time, and the object is deactivated once
 * both tweens complete.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class ScaleOut : MonoBehaviour
{
	public Vector3 scale;
	public float time = 2.0f;
	public float fadeRate = 0.2f;
	public iTween.EaseType scaleEaseType;
	public iTween.EaseType fadeEaseType;
	
	private int end = 0;
	private bool finished = true;
	private Vector3 originScale;
	private Color originColor;
	
	void Awake()
	{
		originScale = transform.localScale;
		originColor = renderer.material.color;
	}
	
	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}

	void OnEnable()
	{
		if(!finished)
		{
			return;
		}
		end = 0;
		transform.localScale = originScale;
		renderer.material.color = originColor;
		iTween.ScaleTo(gameObject, 
               iTween.Hash("scale", scale, "time", time, "easetype", scaleEaseType, 
			"oncomplete", "ITweenOnEffectComplete"));
		iTween.FadeTo(gameObject, 
               iTween.Hash("alpha", 0.1, "time", time * fadeRate, "delay", time * (1-fadeRate), "easetype", fadeEaseType,
			"oncomplete", "ITweenOnEffectComplete"));
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
	}
	
	void ITweenOnEffectComplete()
	{
		// Counts the completions of the two tweens; the second one triggers deactivation.
		if(++end > 1)
		{
			finished = true;
			gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		if(renderer.material != null)
		{
			Destroy(renderer.material);
		}
	}
}
