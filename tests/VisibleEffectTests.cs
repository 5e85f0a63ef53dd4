/*
 * Checks a set of small visual effects, each a component that stays disabled until a camera sees
 * it. Most facts create the main camera first, add one effect to a new object, then advance frames
 * of 0.125 s. They compare its transform or material with values worked out from its settings,
 * such as tiles, speeds and lifetimes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each of these starts disabled and runs only while a camera sees it.
public class VisibleEffectTests : Scene {
	/// <summary>
	/// Names the new object after the component type.
	/// </summary>
	static T Effect<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	[Fact]
	public void EffectsRunOnlyWhileACameraSeesThem() {
		SimpleRotate rotate = Effect<SimpleRotate>();
		Run(2);
		// With no camera yet the rotation stays untouched; moving the camera to z 10 takes the
		// object out of view and disables it again.
		Assert.False(rotate.enabled);
		Near(Vector3.zero, rotate.transform.eulerAngles);
		GameObject camera = MainCamera();
		Run(1);
		Assert.True(rotate.enabled);
		camera.transform.position = new Vector3(0, 0, 10);
		Run(1);
		Assert.False(rotate.enabled);
	}

	[Fact]
	public void AnimatedTextureUVShowsTheFrameOfTheTime() {
		MainCamera();
		AnimatedTextureUV uv = Effect<AnimatedTextureUV>();
		uv.tileX = 4;
		uv.tileY = 2;
		Run(4, 0.125f);
		Material material = uv.renderer.material;
		// A 4 by 2 sheet gives tiles a quarter wide and half high, and after 0.5 s the offset
		// shows the second tile of the first row.
		Assert.Equal(new Vector2(0.25f, 0.5f), material.textureScale["_MainTex"]);
		Assert.Equal(new Vector2(0.25f, 0), material.mainTextureOffset);
	}

	[Fact]
	public void MaterailMoveScrollsTheTexture() {
		MainCamera();
		MaterailMove move = Effect<MaterailMove>();
		move.speed = 3;
		Run(4, 0.125f);
		Assert.Equal(new Vector2(0, 0.5f), move.renderer.material.mainTextureOffset);
	}

	[Fact]
	public void MaterialTinkleBlinksThenHoldsTheEndColour() {
		MainCamera();
		MaterialTinkle tinkle = Effect<MaterialTinkle>();
		tinkle.tinkleTime = 0.25f;
		tinkle.dimTime = 0.5f;
		Run(3, 0.125f);
		// The three colour checks fall at 0.375 s, 1.0 s and 1.125 s, measured against tinkleTime
		// 0.25 and dimTime 0.5.
		Assert.Equal(new Color(0.5f, 0.5f, 0), tinkle.renderer.material.color);
		Run(5, 0.125f);
		Assert.Equal(Color.green, tinkle.renderer.material.color);
		Run(1, 0.125f);
		Assert.Equal(new Color(0.5f, 0.5f, 0), tinkle.renderer.material.color);
	}

	[Fact]
	public void RandomScaleRotateJittersAroundItsBase() {
		MainCamera();
		RandomScaleRotate jitter = Effect<RandomScaleRotate>();
		jitter.transform.localScale = new Vector3(2, 2, 2);
		Run(1);
		List<float> scales = new List<float>();
		for (int i = 0; i < 5; i++) {
			Run(1);
			scales.Add(jitter.transform.localScale.x);
			// Each frame picks a new uniform scale within 1 of the base 2 and a z angle from 0 to
			// 90; distinct values show the pick changes from frame to frame.
			Assert.InRange(scales[i], 1f, 3f);
			Assert.Equal(scales[i], jitter.transform.localScale.z);
			Assert.InRange(jitter.transform.localEulerAngles.z, 0f, 90f);
		}
		Assert.True(scales.Distinct().Count() > 1);
	}

	[Fact]
	public void SimpleMoveSwingsBackOrSnapsBack() {
		MainCamera();
		SimpleMove swing = Effect<SimpleMove>(), snap = Effect<SimpleMove>();
		swing.direction = snap.direction = new Vector3(1, 0, 0);
		swing.lifetime = snap.lifetime = 0.25f;
		snap.swing = false;
		Run(4, 0.125f);
		// After four frames the swinging mover is 0.25 out and on the next frame it moves back to
		// 0.125, while the snapping one is already at the origin.
		Near(new Vector3(0.25f, 0, 0), swing.transform.position);
		Near(Vector3.zero, snap.transform.position);
		Run(1, 0.125f);
		Near(new Vector3(0.125f, 0, 0), swing.transform.position);
	}

	[Fact]
	public void SimpleRotateTurnsAndPulses() {
		MainCamera();
		SimpleRotate rotate = Effect<SimpleRotate>();
		rotate.speed = new Vector3(0, 90, 0);
		Run(2, 0.125f);
		Assert.Equal(11.25f, rotate.transform.eulerAngles.y, 3);
		// The scale pulses on a sine around 1.5 with an amplitude of 0.5.
		Assert.Equal(0.5f * Mathf.Sin(0.5f) + 1.5f, rotate.transform.localScale.x, 4);
	}

	[Fact]
	public void SwingRotateTurnsBackPastItsAngle() {
		MainCamera();
		SwingRotate swing = Effect<SwingRotate>();
		swing.speed = new Vector3(0, 100, 0);
		Run(9, 0.125f);
		// It turns at 100 degrees a second up to the speed's y angle, then turns back past zero to
		// 260, which is -100, and back again toward 285.
		Assert.Equal(100f, swing.transform.eulerAngles.y, 2);
		Run(2, 0.125f);
		Assert.Equal(75f, swing.transform.eulerAngles.y, 2);
		Run(14, 0.125f);
		Assert.Equal(260f, swing.transform.eulerAngles.y, 2);
		Run(2, 0.125f);
		Assert.Equal(285f, swing.transform.eulerAngles.y, 2);
		SwingRotate beyond = Effect<SwingRotate>();
		beyond.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		beyond.speed = new Vector3(0, 100, 0);
		Run(5, 0.125f);
		// Starting at 180, already past the 100 degree limit, it turns back first, losing 50
		// degrees in 0.5 s.
		Assert.Equal(130f, beyond.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void LookAtCameraFacesTheCamera() {
		MainCamera();
		LookAtCamera look = Effect<LookAtCamera>();
		look.transform.position = new Vector3(3, 0, 0);
		Run(2);
		// The forward vector matches a view from (3,0,0) toward a camera at (0,0,-10).
		Near(new Vector3(-3, 0, -10).normalized, look.transform.forward);
	}
}
