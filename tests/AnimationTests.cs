/*
 * Checks the animation components by building a model whose Animation holds named clips, adding
 * the component under test and stepping Engine frames by hand. Which clip is playing is read as
 * the first enabled AnimationState, so each assertion is a snapshot after a known amount of game
 * time. Sequence takes one such snapshot per clip length, turning a run into a space-separated
 * trace of clip names that a single string comparison can check. Each test starts from Scene's
 * constructor, which resets the engine and the asset manager.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimationTests : Scene {
	/// <summary>
	/// With no state enabled, as before anything has started, this gives null, which the timer test
	/// checks.
	/// </summary>
	static string Playing(Animation animation) {
		AnimationState state = animation.Cast<AnimationState>().FirstOrDefault(s => s.enabled);
		return state == null ? null : state.name;
	}

	/// <summary>
	/// Every clip is 0.25 s long, so each quarter-second slot of Sequence covers one clip.
	/// </summary>
	static Animation Model(params string[] clips) {
		Animation animation = new GameObject("model").AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(clip, 0.25f);
		return animation;
	}

	static ActionGroup.ActionClip Clip(string name, int loopCount, bool randomPlay) {
		return new ActionGroup.ActionClip { name = name, loopCount = loopCount, randomPlay = randomPlay };
	}

	// The clips played, one a quarter second.
	static string Sequence(Animation animation, int clips) {
		List<string> names = new List<string>();
		// Sampling halfway through each slot keeps every reading away from the moment one clip
		// hands over to the next.
		for (int i = 0; i < clips; i++) {
			Engine.Step(0.125f);
			names.Add(Playing(animation));
			Engine.Step(0.125f);
		}
		return string.Join(" ", names);
	}

	[Fact]
	public void ActionGroupPlaysEachLoopActionItsLoopCount() {
		Animation animation = Model("Idle", "Look");
		ActionGroup group = animation.gameObject.AddComponent<ActionGroup>();
		group.loopActions = new[] { Clip("Idle", 2, false), Clip("Look", 0, false) };
		// Expected trace: loopCount 2 keeps Idle for three slots, loopCount 0 plays Look for one,
		// and then the list starts over with Idle.
		Assert.Equal("Idle Idle Idle Look Idle", Sequence(animation, 5));
		// Look is expected to play once, so it ends after one clip length instead of repeating.
		Assert.Equal(WrapMode.Once, animation["Look"].wrapMode);
		Animation other = Model("Idle", "Look");
		other.gameObject.AddComponent<ActionGroup>().loopActions = new[] { Clip("Idle", 1, true), Clip("Look", 1, true) };
		Assert.Equal("Idle Look Idle Look", Sequence(other, 4));
	}

	[Fact]
	public void ActionGroupPlaysTheTouchActionOnlyOnItsOwnCollider() {
		// (400, 240) below is the centre of the 800 by 480 screen, where this camera at z -10 sees
		// the model's collider at the origin.
		MainCamera();
		Animation animation = Model("Idle", "Wave");
		animation.gameObject.AddComponent<BoxCollider>();
		ActionGroup group = animation.gameObject.AddComponent<ActionGroup>();
		group.loopActions = new[] { Clip("Idle", 0, false) };
		group.interactive = true;
		group.touchAction = "Wave";
		Engine.Step(0.1f);
		Engine.Touch(new Vector2(400, 240), TouchPhase.Began);
		Engine.Step(0.1f);
		// A touch that has only begun must not start the touch action; it is expected only once
		// the touch ends.
		Assert.Equal("Idle", Playing(animation));
		Engine.Touch(new Vector2(400, 240), TouchPhase.Ended);
		Engine.Step(0.1f);
		Assert.Equal("Wave", Playing(animation));
		Engine.Step(0.3f);
		// By now Wave's 0.25 s clip is over and Idle is back, and a click at a corner away from
		// the collider must not start Wave again.
		Engine.Click(10, 10);
		Engine.Step(0.1f);
		Assert.Equal("Idle", Playing(animation));
		// The GUIText is centred at viewport (0.5, 0.5), the same screen point as the model, so
		// the click below lands on the text first and the model is expected to stay Idle.
		GUIText button = new GameObject("button").AddComponent<GUIText>();
		button.transform.position = new Vector3(0.5f, 0.5f, 0);
		button.text = "Menu";
		button.fontSize = 40;
		button.anchor = TextAnchor.MiddleCenter;
		Engine.Click(400, 240);
		Engine.Step(0.1f);
		Assert.Equal("Idle", Playing(animation));
	}

	[Fact]
	public void AnimationTimerPlaysEachEntryAfterItsDelayAndLoops() {
		// The decimal separator is a comma and the group separator a dot, so the timeline below
		// only holds if "0.5 Idle" is read as half a second and not as 5.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo) CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		Animation animation = Model("Idle", "Walk");
		// Both clips are made 10 s long, so each switch seen below comes from the timer's delays
		// and not from a clip ending.
		animation["Idle"].length = animation["Walk"].length = 10;
		AnimationTimer timer = animation.gameObject.AddComponent<AnimationTimer>();
		timer.animations = new[] { "0.5 Idle", "1 Walk" };
		timer.loop = true;
		// Expected timeline with 0.125 s frames: nothing by 0.5 s and Idle by 0.625 s, then Walk 1
		// s after Idle, seen at 1.625 s, and with loop set Idle again 0.5 s after Walk, seen at
		// 2.125 s.
		Run(4, 0.125f);
		Assert.Null(Playing(animation));
		Run(1, 0.125f);
		Assert.Equal("Idle", Playing(animation));
		Run(7, 0.125f);
		Assert.Equal("Idle", Playing(animation));
		Run(1, 0.125f);
		Assert.Equal("Walk", Playing(animation));
		Run(4, 0.125f);
		Assert.Equal("Idle", Playing(animation));
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void NPCConfigSetsEveryStateSpeed() {
		Animation animation = Model("Idle", "Walk");
		animation.gameObject.AddComponent<NPCConfig>().speed = 2;
		// One frame lets the component start; the speed 2 is then expected on every state, both
		// Idle and Walk.
		Engine.Step(0.1f);
		Assert.All(animation.Cast<AnimationState>(), s => Assert.Equal(2f, s.speed));
	}
}
