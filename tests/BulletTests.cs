/*
 * Drives each bullet type frame by frame from an empty scene and checks where it moves, how it
 * turns or stretches, when it is destroyed and what it reports. Emitter is a minimal weapon
 * effect: it records the position a bullet passes to OnDamage and lets the tests call PlaySound
 * directly. The other test files use it only as a MonoBehaviour on which to start coroutines.
 */
using UnityEngine;
using Xunit;

public class Emitter : AbstractWeaponEffect {
	/// <summary>
	/// Null until a bullet reports damage.
	/// </summary>
	public Vector3? hit;

	public override void OnDamage(Vector3 position) { hit = position; }

	public void Sound(GameObject stub, bool allowSound) { PlaySound(stub, allowSound); }
}

public class BulletTests : Scene {
	[Fact]
	public void SimpleBulletFliesToTheTargetAndHitsIt() {
		Emitter emitter = new GameObject("weapon").AddComponent<Emitter>();
		GameObject go = new GameObject("bullet");
		go.transform.position = new Vector3(0, 1, 0);
		SimpleBullet bullet = go.AddComponent<SimpleBullet>();
		bullet.SetEmitter(emitter);
		bullet.SetTarget(new Vector3(10, 5, 0));
		// Expected: after 0.15 s the bullet is at (3, 1, 0), moving 20 units per second along x
		// with its height kept and turned 18 degrees about z; after 1 s in all it is destroyed and
		// has reported (10, 1, 0).
		Run(3, 0.05f);
		Near(new Vector3(3, 1, 0), go.transform.position);
		Assert.Equal(18f, go.transform.localEulerAngles.z, 2);
		Run(17, 0.05f);
		Assert.True(go == null);
		Near(new Vector3(10, 1, 0), emitter.hit.Value);
	}

	[Fact]
	public void SeekerBulletWithoutEmitterOrSpinIsDestroyedAtTheTarget() {
		SeekerBullet bullet = new GameObject("seeker").AddComponent<SeekerBullet>();
		// With no spin the z angle stays 0, and with no emitter the bullet is still expected to be
		// destroyed once it reaches a target 2 units ahead.
		bullet.rotateSpeed = 0;
		bullet.SetTarget(new Vector3(0, 0, 2));
		Run(1, 0.05f);
		Assert.Equal(0f, bullet.transform.localEulerAngles.z);
		Run(2, 0.05f);
		Assert.True(bullet == null);
	}

	[Fact]
	public void StreamBulletGrowsAlongZAndRestartsWhenReused() {
		GameObject go = new GameObject("beam");
		go.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		StreamBullet beam = go.AddComponent<StreamBullet>();
		beam.speed = 2;
		beam.SetTarget(new Vector3(0, 0, 100));
		// With speed 2 the z scale grows from 1 by 2 per second, reaching 2 after 0.5 s; disabling
		// and enabling is expected to bring it back to the starting 1.
		Run(5, 0.1f);
		Near(new Vector3(0.2f, 0.2f, 2), go.transform.localScale);
		beam.enabled = false;
		beam.enabled = true;
		Near(new Vector3(0.2f, 0.2f, 1), go.transform.localScale);
	}

	[Fact]
	public void LineBulletDrawsFromStartToEnd() {
		LineBullet bullet = new GameObject("line").AddComponent<LineBullet>();
		LineRenderer line = bullet.GetComponent<LineRenderer>();
		line.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		bullet.SetTarget(new Vector3(0, 0, 100));
		// SetPositions comes after SetTarget, and after two frames the line's ends are expected to
		// be exactly the two points given here.
		bullet.SetPositions(new Vector3(1, 2, 3), new Vector3(4, 5, 6));
		Run(2);
		Near(new Vector3(1, 2, 3), line.positions[0]);
		Near(new Vector3(4, 5, 6), line.positions[1]);
	}

	[Fact]
	public void PlaySoundNeedsSoundAllowedAndASource() {
		Emitter emitter = new GameObject("weapon").AddComponent<Emitter>();
		GameObject stub = new GameObject("stub");
		// The stub has no AudioSource yet, so this call is expected to do nothing and not throw.
		emitter.Sound(stub, true);
		AudioSource source = stub.AddComponent<AudioSource>();
		// With sound not allowed the source must stay silent even though it exists.
		emitter.Sound(stub, false);
		Assert.False(source.isPlaying);
		emitter.Sound(stub, true);
		Assert.True(source.isPlaying);
	}
}
