/*
 * Tests the game's settings store, message table, debug logger and system-info helpers as xUnit
 * facts on the Scene base. The settings fact writes account, server, system defaults and slot 1
 * preferences to a temporary prefs file. It then points PlayerPrefs at that same file again to act
 * as a restart, and checks that slot 1 gives every value back while the unwritten slot 2 gives
 * defaults. The other facts switch the static Constants.DEVELOPMENT flag, Application.platform and
 * the GPU name, and change some of them back before returning.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : Scene {
	// A new start of the game: the prefs file is read again.
	static void Restart(string prefs) { PlayerPrefs.path = prefs; }

	[Fact]
	public void SettingsKeepTheAccountSystemDefaultsRolesAndServer() {
		// A new temporary file has no keys, so every default seen below comes from the code and
		// not from earlier runs.
		string prefs = Path.GetTempFileName();
		Restart(prefs);
		Settings.LoadSystemDefaults();
		Assert.Equal(Constants.CENTER_PORT, Settings.centerPort);
		Assert.True(Settings.allowSound);
		Settings.allowRemember = true;
		Settings.username = "hero";
		Settings.password = "secret";
		Settings.SaveAccount();
		Settings.SaveServer("s2");
		// The stored username must differ from the plain text, yet LoadAccount below must still
		// give back "hero".
		Assert.NotEqual("hero", PlayerPrefs.GetString(Settings.PREF_KEY_USERNAME, null));
		Settings.quality = 2;
		Settings.allowMusic = false;
		Settings.centerHost = "127.0.0.1";
		Settings.centerPort = 7100;
		Settings.SaveSystemDefaults();
		// These values go into slot 1 only; the slot 2 loads further down show that the slots do
		// not share keys.
		Settings.display = 5;
		Settings.hpMedicine = 3;
		Settings.skillIndex[11] = 9;
		Settings.aiSkillIndex[0] = 4;
		Settings.usingProperties.Add(8);
		Settings.SavePreferences(1);
		Settings.SaveMedicines(1);
		Settings.SaveSkills(1);
		Settings.SaveAISkills(1);
		Settings.SaveUsingProperties(1);

		Restart(prefs);
		// The fields are blanked first, so the values checked next can only have come from the
		// prefs file and not from statics left in memory.
		Settings.username = Settings.password = Settings.server = "";
		Settings.LoadAccount();
		Settings.LoadSystemDefaults();
		Assert.Equal(new[] { "hero", "secret", "s2" }, new[] { Settings.username, Settings.password, Settings.server });
		// GetQualityLevel returns 5 here although quality was saved as 2, and the test pins that
		// result.
		Assert.Equal(5, Settings.GetQualityLevel());
		Assert.False(Settings.allowMusic);
		Assert.Equal("127.0.0.1:7100", Settings.centerHost + ":" + Settings.centerPort);
		Settings.LoadPreferences(2);
		Settings.LoadMedicines(2);
		// Slot 2 was never written, so display falls back to 7 and hpMedicine to 0.
		Assert.Equal(7, Settings.display);
		Assert.Equal(0, Settings.hpMedicine);
		// The arrays are zeroed so the slot 1 loads must restore index 11 and index 0 themselves.
		Settings.skillIndex = new int[12];
		Settings.aiSkillIndex = new int[12];
		Settings.LoadPreferences(1);
		Settings.LoadMedicines(1);
		Settings.LoadSkills(1);
		Settings.LoadAISkills(1);
		Settings.LoadUsingProperties(1);
		Assert.Equal(new[] { 5, 3, 9, 4, 8 }, new[] { Settings.display, Settings.hpMedicine, Settings.skillIndex[11], Settings.aiSkillIndex[0], Settings.usingProperties[0] });
		Settings.LoadSkills(2);
		Settings.LoadAISkills(2);
		// Loading an empty slot resets the skills to zero instead of keeping the slot 1 values
		// loaded just before.
		Assert.Equal(new[] { 0, 0 }, new[] { Settings.skillIndex[11], Settings.aiSkillIndex[0] });

		// With remembering off, SaveAccount stores an empty username, and the off flag survives
		// the restart.
		Settings.allowRemember = false;
		Settings.SaveAccount();
		Restart(prefs);
		Settings.LoadAccount();
		Assert.False(Settings.allowRemember);
		Assert.Equal("", PlayerPrefs.GetString(Settings.PREF_KEY_USERNAME, null));
		// usingProperties is static, so it is emptied here to keep the added 8 out of other tests.
		Settings.usingProperties.Clear();
	}

	[Fact]
	public void MessagesAndBrand() {
		Constants.DEVELOPMENT = true;
		// The brand depends on DEVELOPMENT; outside development it is read from the message table
		// under the key Constants.15.
		Assert.Equal("Development ©2016 " + Constants.COMPANY, Constants.BRAND);
		Constants.DEVELOPMENT = false;
		// Before Message.Init an unknown key comes back as the key followed by three question
		// marks.
		Assert.Equal("Constants.15???", Constants.BRAND);
		// The table mixes a # line, a blank line, a CRLF ending and the escapes \n and \t, which
		// Get turns into a real newline and tab.
		Message.Init(new TextAsset { bytes = System.Text.Encoding.UTF8.GetBytes("# Hidden=1\n\nGreet=Hello {0},\\n\\tbye {1}\r\nConstants.15=Our brand\n") });
		Assert.Equal("Our brand", Constants.BRAND);
		Assert.Equal("Hello Ann,\n\tbye 2", Message.Get("Greet", "Ann", 2));
		// A line starting with # is not loaded as an entry, so its key stays unknown.
		Assert.Equal("# Hidden???", Message.Get("# Hidden"));
	}

	[Fact]
	public void DebugLogsOnlyInDevelopmentAndAlwaysToTheTextLogger() {
		// While txtLogger is null nothing is collected, and outside development a plain Log writes
		// nothing to the Unity log.
		DEBUG.Log("quiet");
		DEBUG.txtLogger = "";
		DEBUG.Log("one");
		DEBUG.LogWarning("two");
		DEBUG.LogError("three");
		Constants.DEVELOPMENT = true;
		DEBUG.Log("four");
		Constants.DEVELOPMENT = false;
		Assert.Equal("one\ntwo\nthree\nfour\n", DEBUG.txtLogger);
		DEBUG.txtLogger = null;
		// Of the four messages only the warning, the error and the Log made in development reach
		// the Unity log, which gives three lines.
		string[] lines = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(3, lines.Length);
		Assert.StartsWith("Warning: ", lines[0]);
		Assert.EndsWith(" two", lines[0]);
		Assert.StartsWith("Error: ", lines[1]);
		Assert.EndsWith(" four", lines[2]);
	}

	[Fact]
	public void SystemUtilTellsTheDeviceAndPlatform() {
		// CollectInfo yields one key:value line per item, 29 in all, with the screen size plus the
		// passed scale and flag last.
		string[] info = SystemUtil.CollectInfo(1.5f, true).Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(29, info.Length);
		Assert.Equal("OS:" + SystemInfo.operatingSystem, info[0]);
		Assert.Equal("PC:" + Environment.ProcessorCount, info[2]);
		Assert.Equal("DN:" + Environment.MachineName, info[20]);
		Assert.Equal(new[] { "SCR:800x480, 1.5", "3G:True" }, info[27..]);
		Assert.Equal("player", SystemUtil.GetPlatform());
		Assert.Equal("", SystemUtil.GetSupportTCFormat());
		Assert.Equal("file://" + Application.dataPath + "/StreamingAssets/", SystemUtil.GetPlatformStreamingAssetsURL());
		// In the editor the platform is reported as android with ATC textures.
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal("android ATC", SystemUtil.GetPlatform() + " " + SystemUtil.GetSupportTCFormat());
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal("ios file://" + Application.dataPath + "/Raw/", SystemUtil.GetPlatform() + " " + SystemUtil.GetPlatformStreamingAssetsURL());
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		Assert.Equal("web", SystemUtil.GetPlatform());
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("android jar:file://" + Application.dataPath + "!/assets/", SystemUtil.GetPlatform() + " " + SystemUtil.GetPlatformStreamingAssetsURL());
		// The texture format is chosen from the GPU name; a null name gives ETC, the same as Mali.
		string gpu = SystemInfo.graphicsDeviceName;
		string[] formats = new string[5];
		string[] gpus = { "PowerVR SGX 540", "Adreno 320", "NVIDIA Tegra 3", "Mali-400", null };
		for (int i = 0; i < gpus.Length; i++) {
			SystemInfo.graphicsDeviceName = gpus[i];
			formats[i] = SystemUtil.GetSupportTCFormat();
		}
		SystemInfo.graphicsDeviceName = gpu;
		Assert.Equal(new[] { "PVRTC", "ATC", "DXT", "ETC", "ETC" }, formats);
	}
}
