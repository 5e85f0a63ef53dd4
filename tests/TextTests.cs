/*
 * Checks the two floating combat texts. DPSTextEffect is a GUIText that starts at a screen point
 * half a unit above its unit, rises 50 pixels and fades, then hands itself to a static recycle
 * callback. TextAnimation is an EasyFontTextMesh that hovers half a unit below its target and
 * changes size over about a second before destroying itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TextTests : Scene {
	[Fact]
	public void DamageTextRisesFadesAndIsRecycledSoonerWhenPushedAway() {
		Camera camera = MainCamera().GetComponent<Camera>();
		GameObject unit = new GameObject("unit");
		DPSTextEffect effect = new GameObject("dps").AddComponent<DPSTextEffect>(), pushed = new GameObject("pushed").AddComponent<DPSTextEffect>();
		List<DPSTextEffect> recycled = new List<DPSTextEffect>();
		// recycle is static, so it is pointed at a list's Add to record the hand-backs and set
		// back to null at the end.
		DPSTextEffect.recycle = recycled.Add;
		effect.Init(new DPSText("-120", Color.red, 0), unit.transform, 1.5f);
		pushed.Init(new DPSText("9", Color.green, 0), unit.transform, 1f);
		pushed.PushAway();
		GUIText text = effect.guiText;
		Vector3 start = camera.WorldToScreenPoint(new Vector3(0, 0.5f, 0));
		Assert.Equal("-120", text.text);
		Assert.Equal(Color.red, text.material.color);
		Assert.Equal(36, text.fontSize);
		Near(new Vector3(start.x, start.y), text.pixelOffset);
		Run(2, 0.125f);
		// Distinct folds repeat hand-backs into one; after 0.25 s only the pushed text is back,
		// well before its 1 s lifetime.
		Assert.Equal(new[] { pushed }, recycled.Distinct());
		Run(2, 0.125f);
		Near(new Vector3(start.x, start.y + 50), text.pixelOffset);
		// After 0.5 s the text has risen its full 50 pixels and its alpha is down to 0.75.
		Assert.Equal(0.75f, text.material.color.a, 3);
		Run(3, 0.125f);
		Assert.Contains(effect, recycled);
		DPSTextEffect.recycle = null;
	}

	[Fact]
	public void TextMeshFollowsGrowsShrinksAndExpires() {
		MainCamera();
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(1, 0, 0);
		Font font = new Font();
		TextAnimation animation = new GameObject("text").AddComponent<TextAnimation>();
		animation.Init("Critical", 1.005f, target.transform, 1f, font);
		Run(1, 0.05f);
		EasyFontTextMesh mesh = animation.GetComponent<EasyFontTextMesh>();
		Assert.Equal("Critical", mesh.Text);
		Assert.Same(font, mesh.FontType);
		Assert.Equal(28f, mesh.Size);
		Near(new Vector3(-0.01f, 0.01f, 0.01f), animation.transform.localScale);
		Near(new Vector3(1, 0.5f, 0), animation.transform.position);
		Near(new Vector3(0, 0, -1), animation.transform.forward);
		Run(1, 0.05f);
		// The size goes from 28 to 34 after one more frame and settles at 35; the object is gone
		// by 1.1 s.
		Assert.Equal(34f, mesh.Size);
		Run(18, 0.05f);
		Assert.Equal(35f, mesh.Size);
		Run(2, 0.05f);
		Assert.True(animation == null);
	}
}
