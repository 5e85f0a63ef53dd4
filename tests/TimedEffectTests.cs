/*
 * Covers three timed effects. ObjectTimer activates its target only while now lies inside one of
 * its start,end slots. OneShotFlare stays at zero scale for its delay, then releases its items to
 * fly along its forward. ScaleOut grows and fades through two iTweens and deactivates once both
 * end. Times are built from DateTime.Now, so the slots stay valid whenever the test runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TimedEffectTests : Scene {
	/// <summary>
	/// Gives now shifted by the given hours, in the text layout the timer slots use.
	/// </summary>
	static string At(double hours) { return DateTime.Now.AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss"); }

	[Fact]
	public void ObjectTimerShowsTheTargetOnlyInsideASlot() {
		GameObject now = new GameObject("now"), past = new GameObject("past");
		ObjectTimer timer = new GameObject("timer").AddComponent<ObjectTimer>();
		timer.target = now;
		// Two entries are malformed and one has its start after its end; only the last slot holds
		// now, and that alone shows the target.
		timer.time = new[] { "noon", "a,b", At(1) + "," + At(-1), At(-1) + "," + At(1) };
		ObjectTimer other = new GameObject("other").AddComponent<ObjectTimer>();
		other.target = past;
		other.time = new[] { At(-3) + "," + At(-2) };
		Run(1);
		Assert.True(now.activeInHierarchy);
		Assert.False(past.activeInHierarchy);
		// Splitting on the message counts how often it occurs: once each for "noon" and "a,b".
		Assert.Equal(2, log.ToString().Split("Error time format found").Length - 1);
		Assert.Contains("Start time must be less than end", log.ToString());
		Assert.True(timer.enabled);
	}

	[Fact]
	public void FlareHidesForTheDelayThenEmitsItsItemsAlongItsForward() {
		OneShotFlare flare = Inactive<OneShotFlare>("flare");
		flare.emitItem = Engine.Prefab("spark");
		flare.count = 2;
		flare.lifetime = 0.5f;
		flare.delay = 0.25f;
		flare.transform.position = new Vector3(0, 0, 4);
		flare.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		flare.gameObject.SetActive(true);
		Run(2, 0.125f);
		// During the 0.25 s delay the flare is hidden at zero scale and its sparks stay parented
		// to it.
		Near(Vector3.zero, flare.transform.localScale);
		Assert.All(Engine.objects.Where(g => g.name == "spark(Clone)"), g => Assert.Equal(flare.transform, g.transform.parent));
		Run(2, 0.125f);
		Near(Vector3.one, flare.transform.localScale);
		Assert.InRange(flare.transform.localEulerAngles.z, 0f, 90f);
		GameObject first = Find("spark(Clone)");
		Assert.Null(first.transform.parent);
		// The sparks are unparented when the delay ends. A 90 degree turn about y makes forward
		// +x, so 0.25 s later the first spark is 2.5 units out, a speed of 10.
		Near(new Vector3(2.5f, 0, 4), first.transform.position);
		Run(2, 0.125f);
		Assert.All(Engine.objects.Where(g => g.name == "spark(Clone)"), g => Assert.Null(g.transform.parent));
		Near(new Vector3(5, 0, 4), first.transform.position);
		Run(1, 0.125f);
		// At 0.875 s the 0.25 s delay plus the 0.5 s lifetime has passed, so the flare is hidden
		// again.
		Near(Vector3.zero, flare.transform.localScale);
		flare.gameObject.SetActive(false);
		flare.gameObject.SetActive(true);
		// Reactivating reuses the two existing sparks and parents them back under the flare
		// instead of creating new ones.
		Assert.Equal(2, Engine.objects.Count(g => g.name == "spark(Clone)"));
		Assert.Equal(flare.transform, first.transform.parent);
		Assert.True(first.activeInHierarchy);
	}

	[Fact]
	public void ScaleOutGrowsFadesAndDeactivatesOnceBothTweensEnd() {
		MainCamera();
		ScaleOut effect = Inactive<ScaleOut>("ring");
		effect.scale = new Vector3(3, 3, 3);
		effect.time = 1;
		effect.gameObject.SetActive(true);
		Run(4, 0.125f);
		Near(new Vector3(2, 2, 2), effect.transform.localScale);
		Assert.Equal(1f, effect.renderer.material.color.a);
		Run(3, 0.125f);
		// The fade lags behind the scale: alpha is still 1 at 0.5 s and has fallen to 0.6625 by
		// 0.875 s, ending at 0.1.
		Assert.Equal(0.6625f, effect.renderer.material.color.a, 3);
		Assert.True(effect.gameObject.activeInHierarchy);
		Run(2, 0.125f);
		Assert.False(effect.gameObject.activeInHierarchy);
		Near(new Vector3(3, 3, 3), effect.transform.localScale);
		Assert.Equal(0.1f, effect.renderer.material.color.a, 3);
		effect.gameObject.SetActive(true);
		// Activating again resets the scale to one at once.
		Near(Vector3.one, effect.transform.localScale);
		Run(2, 0.125f);
		effect.enabled = false;
		Vector3 stopped = effect.transform.localScale;
		Run(2, 0.125f);
		Near(stopped, effect.transform.localScale);
		// Disabling the component stops the growth and removes its tweens.
		Assert.Empty(effect.gameObject.GetComponents<iTween>());
	}
}
