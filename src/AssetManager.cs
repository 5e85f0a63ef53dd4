/*
 * Caches game assets by name in static dictionaries, one per asset type, and resolves a miss by
 * trying Unity's Resources first and then asset bundles registered under fixed or derived names.
 * Bundles must be registered through AddAssetBundle before any getter can reach them. Scene
 * bundles are tracked apart as AssetBundleRef entries, which a coroutine downloads and UnloadScene
 * releases. Dispose unloads the bundles and empties the bundle table, so they must be registered
 * again afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetManager {

	/// <summary>
	/// Lookup caches keyed by the exact name passed to a getter, so "Ui/Icon" and "ui/icon" are
	/// separate entries; a null result is never stored.
	/// </summary>
	static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
	static Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
	static Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	static Dictionary<string, GUISkin> skins = new Dictionary<string, GUISkin>();
	static Dictionary<string, Font> fonts = new Dictionary<string, Font>();
	static Dictionary<string, Material> materials = new Dictionary<string, Material>();
	
	/// <summary>
	/// Bundles keyed by the name given at registration; getters ask for fixed names such as "texts"
	/// or "prefabs", or for names built from the requested path.
	/// </summary>
	static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	static Dictionary<string, AssetBundleRef> scenes = new Dictionary<string, AssetBundleRef>();
	
	/// <summary>
	/// Dictionary.Add throws on a name already present, so a bundle name can be registered again
	/// only after Dispose has cleared the table.
	/// </summary>
	public static void AddAssetBundle(string name, AssetBundle bundle) {
		bundles.Add(name, bundle);
	}
	
	/// <summary>
	/// The first ref registered for a scene name is kept; later ones with that name are ignored
	/// without error.
	/// </summary>
	public static void AddSceneAssetBundle(AssetBundleRef abRef) {
		if (!scenes.ContainsKey(abRef.sceneName)) {
			scenes.Add(abRef.sceneName, abRef);			
		}
	}
	
	public static AssetBundleRef GetSceneAssetBundle(string sceneName) {
		AssetBundleRef abRef;
		if (scenes.TryGetValue(sceneName, out abRef)) {
			return abRef;
		} else {
			return null;
		}
	} 
	
	/// <summary>
	/// Coroutine that fills abRef.assetBundle: when a bundle is already attached it just yields one
	/// frame, otherwise it fetches abRef.url through Unity's cache keyed by abRef.version and
	/// throws if the download reports an error.
	/// </summary>
	public static IEnumerator DownloadAssetBundle(AssetBundleRef abRef) {
		if(abRef.assetBundle != null)
        {
		    yield return null;
        }
        else
        {
		    using(WWW www = WWW.LoadFromCacheOrDownload(abRef.url, abRef.version)) {
			    yield return www;
			    if (www.error != null) {
				    throw new System.Exception("WWW download:" + www.error);
			    }
			    abRef.assetBundle = www.assetBundle;
		    }
        }
	}
	
	public static void UnloadScene(string sceneName) {
		AssetBundleRef abRef;
		// Unload(false) frees the bundle but keeps objects already loaded from it, and nulling the
		// field lets DownloadAssetBundle attach a fresh copy later; nothing happens on the web
		// player or for an unknown or unloaded scene.
		if (!UnityEngine.Application.isWebPlayer && scenes.TryGetValue(sceneName, out abRef) && abRef.assetBundle != null) {
			abRef.assetBundle.Unload(false);
			abRef.assetBundle = null;
		}
	}
	
	/// <summary>
	/// For "Fx/Glow" this tries the Resources path "Materials/Fx/Glow", then asks the bundle
	/// "materials_fx" for a material named "Glow".
	/// </summary>
	public static Material GetMaterial(string name) {
		Material m = null;
		try {
			m = materials[name];
		} catch (KeyNotFoundException) {
			string[] strs = name.Split(new char[]{'/'});
			string theName = "materials_" + strs[0].ToLower();
			m = Resources.Load("Materials/" + name) as Material;
			if (m != null) {
				materials.Add(name, m);
			} else {
				if (bundles.ContainsKey(theName)) {
					AssetBundle bundle = bundles[theName];
					m = bundle.Load(strs[1], typeof(Material)) as Material;
				}
			}
		}
		
		return m;
	}
	
	/// <summary>
	/// Lookup order is cache, then "Assets/UI/Texts/&lt;name&gt;.txt", then the "texts" bundle; a
	/// missing bundle or asset gives null, and the next call searches again.
	/// </summary>
	public static TextAsset GetTextAsset(string name) {
		if (name == null) return null;
		TextAsset t = null;
		try {
			t = texts[name];				
		} catch (KeyNotFoundException) {
			// Resources.LoadAssetAtPath only finds assets inside the Unity editor, so in a player
			// build this step yields null and the bundle is used.
			t = Resources.LoadAssetAtPath("Assets/UI/Texts/" + name + ".txt", typeof(TextAsset)) as TextAsset;
			if (t == null) {
				try {
					AssetBundle bundle = bundles["texts"];
					t = bundle.Load(name) as TextAsset;
				} catch {}
			}
			if (t != null) {
				texts.Add(name, t);
			}
		}
		
		return t; 				
	}
	
	/// <summary>
	/// A folder prefix names the bundle: "Icons/Sword" loads "Sword" from the bundle "icons", while
	/// a bare "Sword" uses the "textures" bundle; any failure there gives null.
	/// </summary>
	public static Texture GetTexture(string name) {
		if (name == null) return null;
		Texture t = null;
		try {
			t = textures[name];	
		} catch (KeyNotFoundException) {
			t = Resources.LoadAssetAtPath("Assets/UI/Textures/" + name + ".png", typeof(Texture)) as Texture;
			if (t == null) {
				try {
					AssetBundle bundle = null;
					string resName = name;
					string[] strs = name.Split(new char[]{'/'});
					if (strs.Length > 1) {
						resName = strs[1];
						bundle = bundles[strs[0].ToLower()];
					}
					else {
						resName = strs[0];
						bundle = bundles["textures"];
					}
					t = bundle.Load(resName) as Texture;
				} catch {}
			}
			if (t != null) {
				try {
					textures.Add(name, t);
				} catch {
					Debug.LogWarning("Error adding texture: " + name);
				}
			}
		}
		
		return t; 				
	}
	
	public static GameObject GetPrefab(string name) {
		GameObject p = null;
		try {
			p = prefabs[name];			
		} catch (KeyNotFoundException) {
			p = Resources.LoadAssetAtPath("Assets/UI/Prefabs/" + name + ".prefab", typeof(GameObject)) as GameObject;
			if (p == null) {
				try {
					AssetBundle bundle = bundles["prefabs"];
					p = bundle.Load(name) as GameObject;
				} catch {}				
			}
			if (p != null) {
				prefabs.Add(name, p);
			}	
		}
		
		return p;
	}
	
	/// <summary>
	/// For "Hero/Attack" this tries Resources "Sounds/Hero/Attack", then the clip "hero_attack" in
	/// the bundle "sounds_hero".
	/// </summary>
	public static AudioClip GetAudio(string name) {
		AudioClip a = null;
		try {
			a = sounds[name];				
		} catch (KeyNotFoundException) {
			string[] strs = name.Split(new char[]{'/'});
			string theName = "sounds_" + strs[0].ToLower();
			a = Resources.Load("Sounds/" + name) as AudioClip;
			if (a != null) {
				sounds.Add(name, a);
			} else {
				if (bundles.ContainsKey(theName)) {
					AssetBundle bundle = bundles[theName];
					a = bundle.Load((strs[0] + "_" + strs[1]).ToLower(), typeof(AudioClip)) as AudioClip;
				}
			}
		}
		
		return a;
	}
	
	public static GUISkin GetSkin(string name) {
		GUISkin g = null;
		try {
			g = skins[name];			
		} catch (KeyNotFoundException) {
			g = Resources.LoadAssetAtPath("Assets/UI/Skins/" + name + ".guiskin", typeof(GUISkin)) as GUISkin;
			if (g == null) {
				try {
					AssetBundle bundle = bundles["skins"];
					g = bundle.Load(name) as GUISkin;
				} catch {}				
			}
			if (g != null) {
				skins.Add(name, g);
			}	
		}
		
		return g;
	}
	
	/// <summary>
	/// A null name loads the default font from Resources on every call without caching it; other
	/// names are looked up only in Resources.
	/// </summary>
	public static Font GetFont(string name) {
		Font f = null;
		if (name == null) {
			f = Resources.Load("Fonts/DroidSans") as Font;
			Debug.Log("Load Font: " + f);
		} else {
			try {
				f = fonts[name];			
			} catch (KeyNotFoundException) {
				f = Resources.Load("Fonts/" + name) as Font;
				if (f != null) {
					fonts.Add(name, f);
				}	
			}
		}
		
		return f;
	}
	
	/// <summary>
	/// Needs exactly three path parts: "Role/Npc/Guard" loads "npc_guard" from the bundle
	/// "role_npc", and any other part count returns null.
	/// </summary>
	public static GameObject LoadObject(string name) {
		string[] strs = name.Split(new char[]{'/'});
		if (strs.Length != 3) {
			return null;
		}
		
		GameObject go = null;
		string theName = (strs[0] + "_" + strs[1]).ToLower();
		try {
			AssetBundle bundle = bundles[theName];
			go = bundle.Load((strs[1] + "_" + strs[2]).ToLower()) as GameObject;
			FixObjectShaders(go);
		} catch (KeyNotFoundException) {
			DEBUG.Log("Cannot found AssetBundle: " + theName);
		}		
		return go;
	}
	
	public static void LoadAllObjects(string bundleName) {
		bundleName = bundleName.ToLower();
		try {
			AssetBundle bundle = bundles[bundleName];
			if (bundle != null) {
				bundle.LoadAll();
			}			
		} catch (KeyNotFoundException) {
			DEBUG.Log("Cannot found AssetBundle: " + bundleName);
		}		
	}
	
	/// <summary>
	/// Empties the texture, font and material caches, unloads registered and scene bundles with
	/// Unload(false) so objects in use survive, then lets Unity free unreferenced assets. Loader
	/// calls this before each load attempt, which lets a retry register the same bundle names
	/// again.
	/// </summary>
	public static void Dispose() {
		DEBUG.Log("AssetManager disposed.");
		textures.Clear();
		fonts.Clear();
		materials.Clear();
		
		foreach (AssetBundle ab in bundles.Values) {
			ab.Unload(false);
		}
		bundles.Clear();	
		foreach (AssetBundleRef abRef in scenes.Values) {
			if (abRef != null && abRef.assetBundle != null) {
				abRef.assetBundle.Unload(false);
			}
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	public static void Dump() {
		foreach (string name in bundles.Keys) {
			DEBUG.Log(name);
		}
	}
	
	/// <summary>
	/// For each material on the object and its children, inactive ones included, looks up a shader
	/// by the same name with Shader.Find and assigns it when found. Shared materials are changed,
	/// so every renderer using them is affected.
	/// </summary>
	public static void FixObjectShaders(GameObject obj) {
		if (obj == null) return;
		
		Renderer[] rs = obj.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer r in rs) {
			Material[] sms = r.sharedMaterials;
			for (int i = 0; i < sms.Length; i++) {
				if (sms[i] != null) {
					string sName = sms[i].shader.name;
					Shader sh = Shader.Find(sName);
					if (sh != null) {
						sms[i].shader = sh;										
					}                	
            	}
			}
		}
	}
}
