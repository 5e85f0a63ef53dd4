/*
 * Boot component that shows a splash screen while it downloads a resource list, every listed asset
 * bundle and a game engine assembly, then hands control to that assembly. Start sizes the GUI and
 * launches the LoadResources coroutine. The coroutine writes message, progress and retry, which
 * OnGUI reads each frame to draw the status, a progress bar or a retry button that restarts the
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

public class Loader : MonoBehaviour {

	public GUISkin skin;
	private Rect rectScreen;
	private Rect rectBrand;
	private Rect rectMessage;
	private Rect rectRetry;
	
	private Texture screenBackground;
	private Texture texBrand;
	private Texture texProgressBar;
	private Texture texProgressIndicator;					
	
	private string tcFormat;
	private string platform;	
	
	private string message;
	private bool retry;
	
	private int progress;
	
	private float screenRatio;
	private int screenWidth;
	private int screenHeight;	
	
	string centerHost;
	int centerPort;
	
	void Start() {
		// GUI is laid out in an 800-wide virtual space: a 1600x960 screen gives screenRatio 2 and
		// screenHeight 480.
		screenRatio = Screen.width / (float) Constants.SCREEN_WIDTH;
		screenWidth = Constants.SCREEN_WIDTH;
		screenHeight = (int) (Screen.height / screenRatio);
		
		Settings.LoadSystemDefaults();
		
		platform = SystemUtil.GetPlatform();
		tcFormat = SystemUtil.GetSupportTCFormat();
		
		rectScreen = new Rect(0, 0, screenWidth, screenHeight);
		rectBrand = new Rect(250, 100, 300, 145);		
		rectMessage = new Rect(0, 250, screenWidth, 30);
		rectRetry = new Rect(350, 300, 100, 45);
				
		screenBackground = Resources.Load("ScreenBackground", typeof(Texture)) as Texture;
		texBrand = Resources.Load("Brand", typeof(Texture)) as Texture;
		texProgressBar = Resources.Load("ProgressBar", typeof(Texture)) as Texture;
		texProgressIndicator = Resources.Load("ProgressIndicator", typeof(Texture)) as Texture;				
		
		centerHost = Settings.centerHost;
		centerPort = Settings.centerPort;
		
		StartCoroutine(LoadResources());
	}
	
	IEnumerator LoadResources() {
		AssetManager.Dispose();				
			
		message = "验证版本更新";
		progress = 0;
		string gameUrl = "http://" + centerHost + ":" + centerPort + Constants.GAME_URL;
		
		WWW gameFile = new WWW(gameUrl + "url");
		yield return gameFile;
		if (!string.IsNullOrEmpty(gameFile.error)) {
			Debug.LogWarning("Error Fetch: " + gameUrl);
			message = "版本验证失败, 请检查网络连接是否正常或稍后再试";
			retry = true;
			yield break;
		}
	
		// The url file lists the resource base URL, then the engine bundle file, then one asset
		// bundle file per line; fewer than two lines is treated as invalid.
		string[] lines = gameFile.text.Split(new string[] { "\n" },  StringSplitOptions.RemoveEmptyEntries);		
		if (lines.Length < 2) {
			message = "版本验证文件无效";
			retry = true;
			yield break;
		}
		
		string resUrl = lines[0].TrimEnd() + platform + "/";
		string engineUrl = resUrl + lines[1].TrimEnd();
		
		// The texture format folder is appended after engineUrl is built, so only the asset
		// bundles come from a format-specific folder.
		if (!string.IsNullOrEmpty(tcFormat)) {
			resUrl = resUrl + tcFormat + "/";
		}				
		
		for (int i = 2; i < lines.Length; i++) {
			string[] parts = lines[i].Split(new char[] { '.' });
			// Bundle file names need three dot-separated parts; the first part becomes the bundle
			// name in AssetManager.
			if (parts.Length != 3) {
				Debug.LogWarning("Line " + i + " in url file is incorrect!");
				continue;
			}
			
			string assetUrl = resUrl + lines[i].TrimEnd();
			WWW wwwFile = WWW.LoadFromCacheOrDownload(assetUrl, 0);
			yield return wwwFile;
			if (string.IsNullOrEmpty(wwwFile.error)) {
				// With five lines, meaning three bundles, progress steps through 33, 66 and 100.
				progress = (i-1) * 100 / (lines.Length - 2);
				AssetBundle bundle = wwwFile.assetBundle;
				AssetManager.AddAssetBundle(parts[0], bundle);
			} else {
				Debug.LogWarning(wwwFile.error);
				message = "资源下载异常，请重试!";
				retry = true;
				yield break;
			}
		}
		
		WWW engineFile = WWW.LoadFromCacheOrDownload(engineUrl, 0);
		yield return engineFile;
		if (string.IsNullOrEmpty(engineFile.error)) {
			AssetBundle bundle = engineFile.assetBundle;
			// The engine bundle holds assembly bytes as a TextAsset; its "GameEngine" type is
			// added to a new object, after which this loader destroys itself.
			TextAsset txt = bundle.Load("GameEngine", typeof(TextAsset)) as TextAsset;
			Assembly assembly= Assembly.Load(txt.bytes);			
			Type type = assembly.GetType("GameEngine");
			GameObject go = new GameObject("GameEngine");
			go.AddComponent(type);
			
			Destroy(this.gameObject);
		} else {
			message = "游戏载入异常，请重试!";
			Debug.LogWarning(engineFile.error);
			retry = true;
		}	
	}
	
	public void OnGUI() {		
		GUI.skin = skin;		
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,  Quaternion.identity,  new Vector3(screenRatio, screenRatio, 1));						
		
		GUI.DrawTexture(rectScreen, screenBackground, ScaleMode.ScaleAndCrop);
		GUI.DrawTexture(rectBrand, texBrand);
		if (!string.IsNullOrEmpty(message)) {			
			GUI.Label(rectMessage, message, "Message");
		}
		if (retry) {
			if (GUI.Button(rectRetry, "重试")) {
				retry = false;
				message = null;
				StartCoroutine(LoadResources());
			}			
		} else {
			if (progress > 0) {
				// The indicator width is progress times 1.5, so a progress of 100 fills the
				// 150-unit bar.
				GUI.DrawTexture(new Rect(325, screenHeight - 80, progress * 1.5f, 30), texProgressIndicator);
				GUI.DrawTexture(new Rect(325, screenHeight - 80, 150, 30), texProgressBar);
			}
		}
	}
}
