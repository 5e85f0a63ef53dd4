/*
 * Drives SkillEffect through its start, flight and finish stages on a hero whose hand sits two
 * levels below the root. Skill sounds come from an in-memory asset bundle named sounds_skill. Each
 * fact builds a skill with start and finish prefabs, calls Show with the hero, a target point and
 * the hero transform, then advances frames. It checks where the clones appear, where audio plays,
 * and that the skill destroys itself.
 */
using UnityEngine;
using Xunit;

public class SkillEffectTests : Scene {
	GameObject hero, hand;

	public SkillEffectTests() {
		hero = new GameObject("hero");
		GameObject body = new GameObject("body");
		body.transform.parent = hero.transform;
		hand = new GameObject("hand");
		hand.transform.parent = body.transform;
		hand.transform.position = new Vector3(1, 2, 0);
		// The bundle holds clips for skill 3 and for the name Slash, and the sounding facts use
		// exactly those.
		AssetManager.AddAssetBundle("sounds_skill", AssetBundle.CreateFromMemoryImmediate(Zip("skill_3.wav", "", "skill_slash.wav", "")));
		Settings.allowSound = true;
	}

	SkillEffect Skill(int id, string parentTag) {
		SkillEffect skill = new GameObject("skill").AddComponent<SkillEffect>();
		skill.id = id;
		skill.parentTag = parentTag;
		skill.startEffect = Engine.Prefab("start");
		skill.finishEffect = Engine.Prefab("finish");
		return skill;
	}

	[Fact]
	public void SkillStartsAtTheTagFliesToTheFinishAndEnds() {
		SkillEffect skill = Skill(3, "hand");
		skill.flyEffect = Engine.Prefab("fly");
		skill.startDelayTime = 0.2f;
		skill.flyDelayTime = 0.3f;
		skill.flySpeed = 10;
		skill.Show(hero, new Vector3(1, 0, 10), hero.transform);
		// Before running, the delay is the start plus fly delay, 0.2 + 0.3 = 0.5. Once flight
		// starts it becomes 1.5, adding 10 units of distance at speed 10.
		Assert.Equal(0.5f, skill.CalcDelayTime(), 3);
		Run(5, 0.1f);
		Near(new Vector3(1, 2, 0), Find("start(Clone)").transform.position);
		Assert.Equal(1.5f, skill.CalcDelayTime(), 3);
		Run(1, 0.1f);
		// After 0.6 s the fly clone has flown 0.1 s at speed 10, one unit along z.
		Near(new Vector3(1, 2, 1), Find("fly(Clone)").transform.position);
		Run(11, 0.1f);
		Assert.Null(Find("fly(Clone)"));
		GameObject finish = Find("finish(Clone)");
		Near(new Vector3(1, 2, 10), finish.transform.position);
		Assert.True(finish.GetComponent<AudioSource>().isPlaying);
		// The sound plays on the finish clone, so the hero gets no AudioSource.
		Assert.Null(hero.GetComponent<AudioSource>());
		Object.Destroy(finish);
		Run(2);
		Assert.True(skill == null);
	}

	[Fact]
	public void AttackAttachesToTheRootWithoutTagAndSoundsThere() {
		SkillEffect skill = Skill(0, "missing");
		skill.name = "Slash";
		skill.startAttach = true;
		skill.Show(hero, Vector3.zero, hero.transform);
		Run(2);
		Transform start = Find("start(Clone)").transform;
		// With no child tagged "missing", startAttach parents the start effect to the root at its
		// origin, and Slash sounds on the hero.
		Assert.Equal(hero.transform, start.parent);
		Near(Vector3.zero, start.localPosition);
		Assert.True(hero.GetComponent<AudioSource>().isPlaying);
		Assert.Null(Find("finish(Clone)"));
		Assert.True(skill == null);
	}

	[Fact]
	public void StartKeepRootPlacesAtTheSkillAndNoSoundWhenMuted() {
		Settings.allowSound = false;
		SkillEffect skill = Skill(4, "hand");
		skill.finishEffect = null;
		skill.startKeepRoot = true;
		// startKeepRoot places the start effect at the skill's own position instead of at the
		// hand.
		skill.transform.position = new Vector3(5, 0, 0);
		skill.Show(hero, Vector3.zero, hero.transform);
		Run(1);
		Near(new Vector3(5, 0, 0), Find("start(Clone)").transform.position);
		Assert.Null(hero.GetComponent<AudioSource>());
	}
}
