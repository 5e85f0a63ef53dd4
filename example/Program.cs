// The host's part: points the Loader at a center server, builds the boot scene (a main camera and the
// Loader) and runs it frame by frame in real time. It prints the screen whenever it changes, takes
// "click X Y" (screen pixels from the top left, as printed) on standard input, and exits once
// GameEngine runs.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public class Program {
	public static void Main(string[] args) {
		PlayerPrefs.SetString(Settings.PREF_KEY_CENTER_HOST, args.Length > 0 ? args[0] : "127.0.0.1");
		PlayerPrefs.SetInt(Settings.PREF_KEY_CENTER_PORT, args.Length > 1 ? int.Parse(args[1]) : Constants.CENTER_PORT);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();
		new GameObject("Loader").AddComponent<Loader>();

		ConcurrentQueue<string> input = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) input.Enqueue(line);
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		string screen = null;
		while (!Engine.objects.Exists(g => g.name == "GameEngine")) {
			Thread.Sleep(30);
			string line;
			if (input.TryDequeue(out line)) {
				string[] words = line.Split(' ');
				if (words.Length == 3 && words[0] == "click") Engine.Click(float.Parse(words[1]), Screen.height - float.Parse(words[2]));
			}
			Engine.Step((float) (clock.Elapsed.TotalSeconds - last));
			last = clock.Elapsed.TotalSeconds;
			string shown = string.Join("\n", Engine.draws);
			if (shown != screen) Console.WriteLine("-- screen --\n" + (screen = shown));
		}
		Engine.Step(0.03f);
	}
}
