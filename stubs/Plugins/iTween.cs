// Stand-in for the iTween add-on: ScaleTo and FadeTo tween for real over "time" after "delay", then SendMessage "oncomplete".
using UnityEngine;
using System;
using System.Collections;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	Hashtable args;
	bool fade, running;
	float begin, fromAlpha;
	Vector3 fromScale;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, bool fade) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.fade = fade;
		tween.begin = Time.time + Number("delay", args);
	}

	static float Number(string key, Hashtable args) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
	}

	void Update() {
		if (Time.time < begin) {
			return;
		}
		if (!running) {
			running = true;
			fromScale = transform.localScale;
			fromAlpha = renderer.material.color.a;
		}
		// Without "time" the tween finishes at once, unlike iTween, whose default time is one
		// second; easing here is always linear.
		float time = Number("time", args);
		float done = time > 0f ? Math.Min(1f, (Time.time - begin) / time) : 1f;
		if (fade) {
			Color color = renderer.material.color;
			color.a = Mathf.Lerp(fromAlpha, Number("alpha", args), done);
			renderer.material.color = color;
		} else {
			transform.localScale = fromScale + ((Vector3) args["scale"] - fromScale) * done;
		}
		if (done >= 1f) {
			enabled = false;
			Destroy(this);
			if (args.ContainsKey("oncomplete")) {
				gameObject.SendMessage((string) args["oncomplete"]);
			}
		}
	}
}
