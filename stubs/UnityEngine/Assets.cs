// Stand-in for the Unity engine's assets, Resources, AssetBundle (a zip), WWW (real HTTP and files) and PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class Texture : Object {
	}

	public class Font : Object {
	}

	public class AudioClip : Object {
	}

	public class GUISkin : Object {
	}

	public class TextAsset : Object {
		public byte[] bytes;

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class Shader : Object {
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name) {
			Shader s;
			// Any name gives a shader; Unity's Shader.Find returns null when none matches.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Shader shader;
		public Dictionary<string, Vector2> textureOffset = new Dictionary<string, Vector2>(), textureScale = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			if (source == null) return;
			name = source.name;
			color = source.color;
			shader = source.shader;
			textureOffset = new Dictionary<string, Vector2>(source.textureOffset);
			textureScale = new Dictionary<string, Vector2>(source.textureScale);
		}

		public Vector2 mainTextureOffset {
			get { Vector2 v; textureOffset.TryGetValue("_MainTex", out v); return v; }
			set { textureOffset["_MainTex"] = value; }
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffset[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { textureScale[propertyName] = scale; }
	}

	public static class Resources {
		// An asset made from a file by its extension; a .mat file holds its shader's name.
		internal static Object Make(string file, Func<byte[]> read, Type type) {
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant()) {
			case ".txt": case ".bytes": o = new TextAsset { bytes = read() }; break;
			case ".png": case ".jpg": o = new Texture(); break;
			case ".wav": case ".ogg": o = new AudioClip(); break;
			case ".ttf": o = new Font(); break;
			case ".mat": o = new Material(Shader.Find(Encoding.UTF8.GetString(read()).Trim())); break;
			case ".guiskin": o = new GUISkin(); break;
			// A .prefab yields an empty prefab with nothing beyond its Transform, unlike Unity,
			// which loads the saved object.
			case ".prefab": o = Engine.Prefab(""); break;
			default: return null;
			}
			o.name = Path.GetFileNameWithoutExtension(file);
			return type == null || type.IsInstanceOfType(o) ? o : null;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance) {
			string full = Path.Combine(Application.dataPath, "Resources", path), folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) return null;
			foreach (string f in Directory.GetFiles(folder, Path.GetFileName(full) + ".*")) {
				Object o = Make(f, () => File.ReadAllBytes(f), systemTypeInstance);
				if (o != null) return o;
			}
			return null;
		}

		public static Object LoadAssetAtPath(string assetPath, Type type) {
			return File.Exists(assetPath) ? Make(assetPath, () => File.ReadAllBytes(assetPath), type) : null;
		}

		/// <summary>
		/// Does nothing here, while Unity frees assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() {
		}
	}

	public class AssetBundle : Object {
		ZipArchive zip;
		Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) {
			// The bytes are read as a zip archive, not Unity's asset bundle format.
			return new AssetBundle { zip = new ZipArchive(new MemoryStream(binary)) };
		}

		public Object Load(string name) { return Load(name, null); }

		public Object Load(string name, Type type) {
			foreach (ZipArchiveEntry e in zip.Entries.Where(e => string.Equals(Path.GetFileNameWithoutExtension(e.Name), name, StringComparison.OrdinalIgnoreCase))) {
				Object o = Load(e);
				if (type == null || type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		// The same entry gives the same asset each time.
		Object Load(ZipArchiveEntry e) {
			Object o;
			if (!loaded.TryGetValue(e.FullName, out o)) {
				loaded[e.FullName] = o = Resources.Make(e.Name, () => {
					using (Stream s = e.Open()) using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
				}, null);
			}
			return o;
		}

		public Object[] LoadAll() { return zip.Entries.Where(e => e.Name != "").Select(Load).Where(o => o != null).ToArray(); }

		/// <summary>
		/// The argument is ignored and assets already loaded stay alive, whereas Unity destroys
		/// them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// A GET, a POST of a form, or a file:// read, in the background.
	public class WWW : IDisposable {
		static HttpClient http = new HttpClient();
		Task task;
		byte[] data;
		AssetBundle bundle;
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) {
			task = Task.Run(async () => {
				try {
					if (url.StartsWith("file://")) {
						data = File.ReadAllBytes(new Uri(url).LocalPath);
						return;
					}
					HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = (int) r.StatusCode + " " + r.ReasonPhrase;
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}

		/// <summary>
		/// The version is ignored and nothing is cached; Unity keeps a cached copy per version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.CreateFromMemoryImmediate(data)); } }

		public void Dispose() {
		}
	}

	public static class PlayerPrefs {
		static string file = Path.Combine(Application.dataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		// Host hook: where the prefs file lives; it is read again on the next use.
		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
					}
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		/// <summary>
		/// Prefs reach the file only through Save here; Unity also writes them when the application
		/// quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }
	}
}
