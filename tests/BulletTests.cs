using UnityEngine;
using Xunit;

public class Emitter : AbstractWeaponEffect {
	public Vector3? hit;

	public override void OnDamage(Vector3 position) { hit = position; }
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
		Run(20, 0.05f);
		Assert.True(go == null);
		Assert.Equal(new Vector3(10, 1, 0), emitter.hit.Value);
	}
}
