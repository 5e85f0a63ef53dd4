/*
 * Plain data record: a scene name, URL and version with a loaded AssetBundle.
 */
using UnityEngine;

public class AssetBundleRef {
	public string sceneName;
	public string url;
	public int version;
	public AssetBundle assetBundle;
}
