/*
 * Shows or hides a target object depending on whether the local clock falls inside any configured
 * time window. Start parses each entry of time as two comma-separated DateTime strings into slots,
 * warning on and skipping entries that fail to parse or are not in order, then runs one check.
 * After that, Update rechecks at most once per second.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectTimer : MonoBehaviour
{
	private class TimeSlot
	{
		public DateTime start;
		public DateTime end;
	}
	
	public GameObject target;
	public string[] time;

	private List<TimeSlot> slots = new List<TimeSlot>();
	private float lastCheckTime = 0.0f;

    void Start()
    {
		if(target == null)
		{
			return;
		}
		foreach(string t in time)
		{
			string[] times = t.Split(',');
			if(times.Length == 2)
			{
				try{
					TimeSlot ts = new TimeSlot();
					ts.start = DateTime.Parse(times[0]);
					ts.end = DateTime.Parse(times[1]);
					if(ts.start < ts.end)
					{
						slots.Add(ts);
					}else{
						enabled = false;
						Debug.LogWarning("Start time must be less than end: " + t);
					}
				}catch
				{
					enabled = false;
					Debug.LogWarning("Error time format found: " + t);
				}
			}else{
				enabled = false;
				Debug.LogWarning("Error time format found: " + t);
			}
		}
		enabled = true;
		CheckTime();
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
		if(Time.time - lastCheckTime < 1.0f)
		{
			return;
		}
		lastCheckTime = Time.time;
		CheckTime();
    }
	
	private void CheckTime()
	{
		bool bActive = false;
		DateTime now = DateTime.Now;
		foreach(TimeSlot ts in slots)
		{
			// Both bounds are exclusive, so at exactly a slot's start or end the target is not
			// active.
			if(now > ts.start && now < ts.end)
			{
				bActive = true;
				break;
			}
		}
		target.SetActive(bActive);
	}
}
