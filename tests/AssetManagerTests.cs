/*
 * Exercises AssetManager's three sources: loose files in a temporary tree that serves as both the
 * working folder and dataPath, zips registered as named bundles, and scene bundles fetched by URL
 * inside a coroutine. Folder writes the tree from path and text pairs, and Bundle registers a zip
 * built by Scene.Zip, so each test sets up exactly the assets its lookups expect. The tests then
 * check which source answers each name, that answers are cached, that missing bundles are logged
 * through DEBUG.txtLogger, and that Dispose unloads every bundle.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AssetManagerTests : Scene {
	/// <summary>
	/// Arguments come in path and text pairs, so their count must be even; each file's folders are
	/// created before it is written.
	/// </summary>
	static string Folder(params string[] files) {
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		for (int i = 0; i < files.Length; i += 2) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, files[i])));
			File.WriteAllText(Path.Combine(root, files[i]), files[i + 1]);
		}
		return root;
	}

	static AssetBundle Bundle(string name, params string[] entries) {
		AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(Zip(entries));
		AssetManager.AddAssetBundle(name, bundle);
		return bundle;
	}

	[Fact]
	public void LookupsComeFromFilesElseTheirBundleAndAreCached() {
		string dataPath = Application.dataPath;
		string work = Folder("Assets/UI/Textures/Hud.png", "", "Assets/UI/Texts/Intro.txt", "hi", "Assets/UI/Prefabs/Hero.prefab", "",
			"Assets/UI/Skins/Main.guiskin", "", "Resources/Materials/FX/Fire.mat", "FX/Fire", "Resources/Sounds/UI/Beep.wav", "", "Resources/Fonts/Title.ttf", "");
		Bundle("textures", "Coin.png", "");
		Bundle("icons", "Sword.png", "");
		Bundle("texts", "Story.txt", "once");
		Bundle("prefabs", "Boss.prefab", "");
		Bundle("skins", "Dark.guiskin", "");
		Bundle("materials_fx", "Glow.mat", "FX/Glow");
		Bundle("sounds_ui", "ui_click.wav", "");
		// A null font name is expected to give a font named DroidSans.
		Assert.Equal("DroidSans", AssetManager.GetFont(null).name);
		// Both the working folder and dataPath point at the temporary tree, because the files sit
		// under Assets/ and Resources/ relative to it; the finally block sets both back to the
		// saved dataPath.
		Directory.SetCurrentDirectory(work);
		Application.dataPath = work;
		try {
			Object[] found = {
				AssetManager.GetTexture("Hud"), AssetManager.GetTexture("Coin"), AssetManager.GetTexture("Icons/Sword"),
				AssetManager.GetTextAsset("Intro"), AssetManager.GetTextAsset("Story"), AssetManager.GetPrefab("Hero"), AssetManager.GetPrefab("Boss"),
				AssetManager.GetSkin("Main"), AssetManager.GetSkin("Dark"), AssetManager.GetMaterial("FX/Fire"), AssetManager.GetMaterial("FX/Glow"),
				AssetManager.GetAudio("UI/Beep"), AssetManager.GetAudio("UI/Click"), AssetManager.GetFont("Title")
			};
			// The names show which source answered: Icons/Sword is expected to come from Sword in
			// bundle icons, FX/Glow from bundle materials_fx and UI/Click from the entry ui_click
			// of bundle sounds_ui.
			Assert.Equal(new[] { "Hud", "Coin", "Sword", "Intro", "Story", "Hero", "Boss", "Main", "Dark", "Fire", "Glow", "Beep", "ui_click", "Title" }, found.Select(o => o.name));
			Assert.Equal("hi", ((TextAsset) found[3]).text);
			// The material file's text, FX/Glow, names its shader, which is expected to be the
			// very instance Shader.Find returns for that name.
			Assert.Equal(Shader.Find("FX/Glow"), ((Material) found[10]).shader);
			Assert.Null(AssetManager.GetTextAsset(null));
			Assert.Null(AssetManager.GetTexture("Missing"));
			// The tree is deleted before these lookups, so the same instances can only come from
			// the cache.
			Directory.Delete(work, true);
			Assert.Same(found[0], AssetManager.GetTexture("Hud"));
			Assert.Same(found[3], AssetManager.GetTextAsset("Intro"));
			Assert.Same(found[5], AssetManager.GetPrefab("Hero"));
			Assert.Same(found[7], AssetManager.GetSkin("Main"));
			Assert.Same(found[9], AssetManager.GetMaterial("FX/Fire"));
			Assert.Same(found[11], AssetManager.GetAudio("UI/Beep"));
			Assert.Same(found[13], AssetManager.GetFont("Title"));
		} finally {
			Application.dataPath = dataPath;
			Directory.SetCurrentDirectory(dataPath);
		}
	}

	[Fact]
	public void LoadObjectFindsItsShadersAgainAndMissingBundlesAreLogged() {
		// Bundle fx_fire with entry fire_big is what the lookup FX/Fire/Big below is expected to
		// reach.
		GameObject prefab = (GameObject) Bundle("fx_fire", "fire_big.prefab", "").Load("fire_big");
		MeshRenderer renderer = prefab.AddComponent<MeshRenderer>();
		// The material is given a new Shader named FX/Burn; after LoadObject it is expected to
		// hold Shader.Find's instance for that name instead.
		renderer.sharedMaterial = new Material(new Shader { name = "FX/Burn" });
		// An empty txtLogger collects the lines logged until it is read back below.
		DEBUG.txtLogger = "";
		Assert.Same(prefab, AssetManager.LoadObject("FX/Fire/Big"));
		Assert.Same(Shader.Find("FX/Burn"), renderer.sharedMaterial.shader);
		// Trace: FX/Fire gives null and logs nothing, FX/Ice/Big logs the missing fx_ice, FX_Fire
		// finds fx_fire, and Sounds_UI logs sounds_ui, which this test never registered; hence the
		// two expected lines.
		Assert.Null(AssetManager.LoadObject("FX/Fire"));
		Assert.Null(AssetManager.LoadObject("FX/Ice/Big"));
		AssetManager.LoadAllObjects("FX_Fire");
		AssetManager.LoadAllObjects("Sounds_UI");
		Assert.Equal("Cannot found AssetBundle: fx_ice\nCannot found AssetBundle: sounds_ui\n", DEBUG.txtLogger);
		DEBUG.txtLogger = null;
	}

	[Fact]
	public void SceneBundlesDownloadAndUnloadAndDisposeUnloadsEveryBundle() {
		string file = Path.GetTempFileName();
		File.WriteAllBytes(file, Zip("gate.prefab", ""));
		// Town points at a real zip file and cave at a file that does not exist.
		AssetBundleRef town = new AssetBundleRef { sceneName = "town", url = "file://" + file };
		AssetBundleRef cave = new AssetBundleRef { sceneName = "cave", url = "file:///missing/cave.unity3d" };
		AssetManager.AddSceneAssetBundle(town);
		// A second ref for town is added; GetSceneAssetBundle is still expected to return the
		// first, so the duplicate does not replace it.
		AssetManager.AddSceneAssetBundle(new AssetBundleRef { sceneName = "town" });
		AssetManager.AddSceneAssetBundle(cave);
		Assert.Same(town, AssetManager.GetSceneAssetBundle("town"));
		Assert.Null(AssetManager.GetSceneAssetBundle("sea"));
		// Emitter only serves as a MonoBehaviour to run the download coroutines.
		Emitter game = new GameObject("game").AddComponent<Emitter>();
		game.StartCoroutine(AssetManager.DownloadAssetBundle(town));
		game.StartCoroutine(AssetManager.DownloadAssetBundle(cave));
		// Cave's download fails, so its assetBundle is expected to stay null.
		Until(() => town.assetBundle != null && log.ToString().Contains("WWW download:"));
		Assert.Equal("gate", town.assetBundle.Load("gate").name);
		Assert.Null(cave.assetBundle);
		// Unloading the scene is expected to clear town's assetBundle; a second download fills it
		// again.
		AssetManager.UnloadScene("town");
		Assert.Null(town.assetBundle);
		game.StartCoroutine(AssetManager.DownloadAssetBundle(town));
		Until(() => town.assetBundle != null);
		AssetBundle gate = town.assetBundle, coins = Bundle("textures", "Coin.png", "");
		Assert.NotNull(AssetManager.GetTexture("Coin"));
		DEBUG.txtLogger = "";
		AssetManager.Dump();
		// Only the named bundle textures is expected in the dump, not the scene bundle of town.
		Assert.Equal("textures\n", DEBUG.txtLogger);
		DEBUG.txtLogger = null;
		AssetManager.Dispose();
		// Dispose is expected to unload both bundles, which Object's equality then reports as
		// null, and the Coin lookup fails afterwards.
		Assert.True(gate == null && coins == null);
		Assert.Null(AssetManager.GetTexture("Coin"));
	}
}
