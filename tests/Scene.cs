using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with the log captured.
public class Scene : IDisposable {
	protected StringWriter log = new StringWriter();
	TextWriter console = Console.Out;

	public Scene() {
		Engine.Reset();
		AssetManager.Dispose();
		Console.SetOut(log);
	}

	public void Dispose() { Console.SetOut(console); }

	protected static void Run(int frames, float deltaTime = 0.02f) {
		for (int i = 0; i < frames; i++) Engine.Step(deltaTime);
	}

	// Steps frames in real time until done, for 10 s at most.
	protected static void Until(Func<bool> done) {
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10) {
			Engine.Step(0.02f);
			Thread.Sleep(5);
		}
	}

	// Added while its object is inactive, so fields can be set before Awake, as a scene sets them.
	protected static T Inactive<T>(string name) where T : Component {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	// An asset bundle's bytes: a zip of the given entry names and texts.
	protected static byte[] Zip(params string[] namesAndTexts) {
		MemoryStream bytes = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(bytes, ZipArchiveMode.Create)) {
			for (int i = 0; i < namesAndTexts.Length; i += 2) {
				using (Stream s = zip.CreateEntry(namesAndTexts[i]).Open()) s.Write(Encoding.UTF8.GetBytes(namesAndTexts[i + 1]));
			}
		}
		return bytes.ToArray();
	}

	// Unity's == on vectors: equal within 1e-5.
	protected static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, "expected " + expected + ", got " + actual); }

	protected static GameObject Find(string name) { return Engine.objects.Find(g => g.name == name); }

	protected static GameObject MainCamera() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}
}
