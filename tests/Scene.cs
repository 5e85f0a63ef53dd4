using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with the log captured.
public class Scene : IDisposable {
	protected StringWriter log = new StringWriter();
	TextWriter console = Console.Out;

	public Scene() {
		Engine.Reset();
		Console.SetOut(log);
	}

	public void Dispose() { Console.SetOut(console); }

	protected static void Run(int frames, float deltaTime = 0.02f) {
		for (int i = 0; i < frames; i++) Engine.Step(deltaTime);
	}

	protected static GameObject MainCamera() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}
}
