/*
 * Each time the object is enabled, it stays hidden for delay seconds and then shows at a random z
 * rotation for lifetime seconds. During that window, count pooled copies of emitItem are released
 * one by one and flown forward at velocity. The copies are made on the first enable and are
 * reattached and reset on every enable and disable, so toggling the object replays the effect.
 */
using UnityEngine;
using System;

public class OneShotFlare : MonoBehaviour
{
	public GameObject emitItem;
	public int count = 1;
	public float velocity = 10.0f;
	public float lifetime = 0.3f;
	public float delay = 0.5f;
	public Vector3 itemScale = Vector3.one;

	private Vector3 angles;
	private float scale;
	private float elapsed = 0.0f;
	private GameObject[] items = null;
	private int emitted = 0;
	private float emitSpan;

	void Awake()
	{
		angles = transform.localEulerAngles;
		scale = transform.localScale.x;
		// Spacing between releases; lifetime 0.3 with count 3 gives one item every 0.1 s.
		emitSpan = lifetime/count;
	}

	void OnEnable()
	{
		elapsed = lifetime+delay;
		transform.localScale = Vector3.zero;
		if(emitItem == null)
		{
			return;
		}
		if(items == null)
		{
			items = new GameObject[count];
			for(int i = 0;i < count;i++)
			{
				items[i] =Instantiate(emitItem, Vector3.zero, Quaternion.identity) as GameObject;
			}
		}
		foreach(GameObject g in items)
		{
			g.transform.parent = transform;
			g.transform.localPosition = Vector3.zero;
			g.SetActive(true);
		}
	}

	void OnDisable()
	{
		elapsed = 0.0f;
		emitted = 0;
		if(items != null)
		{
			foreach(GameObject g in items)
			{
				if(g != null)
				{
					g.transform.parent = transform;
					g.transform.localPosition = Vector3.zero;
					g.SetActive(false);
				}
			}
		}
	}

	void Update ()
	{
		if(elapsed > 0.0f)
		{
			if(elapsed < lifetime)
			{
				transform.localScale = Vector3.one * scale;
				angles.z = UnityEngine.Random.Range(0f, 90f);
				transform.localEulerAngles = angles;
			}
			elapsed-= Time.deltaTime;
		}else{
			transform.localScale = Vector3.zero;
		}
		if(items != null && elapsed < lifetime)
		{
			// Releases the next item once the time spent inside lifetime passes its slot. With
			// emitSpan 0.1, index 0 leaves at once and index 1 leaves after more than 0.1 s.
			if(emitted < count && (lifetime-elapsed) > (emitted*emitSpan))
			{
				emitted++;
				items[emitted-1].transform.parent = null;
				items[emitted-1].transform.localScale = itemScale;
				items[emitted-1].transform.forward = transform.forward;
			}
			for(int i = 0;i < emitted;i++)
			{
				items[i].transform.position += Time.deltaTime * velocity * transform.forward;
			}
		}
	}
}
