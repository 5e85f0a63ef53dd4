/*
 * Boots the Loader against the center server of Center, against no server, or against a one-off
 * HttpListener, on a loopback port picked free for each test. Boot stores the center's host and
 * port in a fresh PlayerPrefs file before creating the Loader; Booted waits until the Loader's
 * object is gone and GameEngine has logged its start. Screen checks read Engine.draws, the list of
 * drawn GUI items with their rects, while Until steps frames in real time so that replies from the
 * servers' threads can arrive.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class LoaderTests : Scene {
	readonly int port;
	GameObject loader;

	public LoaderTests() {
		// Port 0 lets the system pick a free port, released at once so that the test's server can
		// bind it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint) free.LocalEndpoint).Port;
		free.Stop();
	}

	// The boot scene, pointed at this machine.
	void Boot() {
		// A new temporary prefs file per test, so no settings carry over between tests.
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.SetString(Settings.PREF_KEY_CENTER_HOST, "127.0.0.1");
		PlayerPrefs.SetInt(Settings.PREF_KEY_CENTER_PORT, port);
		MainCamera();
		loader = new GameObject("Loader");
		loader.AddComponent<Loader>();
	}

	void Booted() {
		// One more frame after the Loader's object is gone lets GameEngine start and log its line.
		Until(() => loader == null);
		Run(1);
		Assert.Contains("GameEngine started", log.ToString());
	}

	[Fact]
	public void LoaderBootsThroughTheCenter() {
		Center center = Center.Start(port);
		try {
			Boot();
			// The indicator is 150 wide and centred on the 800 wide screen: (800 - 150) / 2 = 325.
			Until(() => Engine.draws.Contains("texture ProgressIndicator [325 400 150 30]"));
			Assert.Contains("texture ProgressIndicator [325 400 150 30]", Engine.draws);
			Booted();
			Assert.Equal("Logo", AssetManager.GetTexture("Logo").name);
			Assert.Contains("Welcome to the game", AssetManager.GetTextAsset("Welcome").text);
		} finally {
			center.Stop();
		}
	}

	[Fact]
	public void WithoutTheCenterLoaderOffersRetryWhichBootsOnceItIsUp() {
		Boot();
		// The retry button is 100 wide and centred: (800 - 100) / 2 = 350.
		Until(() => Engine.draws.Contains("button 重试 [350 300 100 45]"));
		Assert.Contains("label Message 版本验证失败, 请检查网络连接是否正常或稍后再试 [0 250 800 30]", Engine.draws);
		Center center = Center.Start(port);
		try {
			// GUI rects count y down from the top and clicks up from the bottom, so 480 - 320 =
			// 160 here is y 320 in the rect, inside the button's 300..345.
			Engine.Click(400, 480 - 320);
			Booted();
		} finally {
			center.Stop();
		}
	}

	[Fact]
	public void AVersionFileOfOneLineShowsItsOwnMessage() {
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// Only the first request is answered, with a version file of a single line.
		server.GetContextAsync().ContinueWith(t => {
			t.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes("http://127.0.0.1/res/\n"));
			t.Result.Response.Close();
		});
		Boot();
		Until(() => Engine.draws.Any(d => d.StartsWith("label Message 版本验证文件无效")));
		server.Close();
		Assert.Contains("button 重试 [350 300 100 45]", Engine.draws);
	}

	[Fact]
	public void SubmitInfoPostsTheSessionAndInfoToTheCenter() {
		Center center = Center.Start(port);
		try {
			// The test relies on DEVICE_URI being the path Center answers for device reports,
			// /center/device.jsp.
			string url = "http://127.0.0.1:" + port + Constants.DEVICE_URI;
			new GameObject("game").AddComponent<Emitter>().StartCoroutine(SystemUtil.SubmitInfo("player1", url, "OS:test\n"));
			Until(() => log.ToString().Contains("OS:test"));
			Assert.Contains("device session: player1\ndevice info:\nOS:test", log.ToString());
		} finally {
			center.Stop();
		}
	}
}
