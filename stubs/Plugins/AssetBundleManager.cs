// Stand-in for the asset-bundle download manager: fetches each bundle with WWW from the base URL,
// keeps the bytes by name (across scene loads), and gives a blank GameObject for an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
	static AssetBundleManager mInstance;
	public static AssetBundleManager Instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			return mInstance;
		}
	}

	string mBaseUrl;
	// Downloaded bundles: name -> bytes.
	public Dictionary<string, byte[]> Bundles = new Dictionary<string, byte[]>();

	void Awake() { mInstance = this; DontDestroyOnLoad(gameObject); }

	public void Initialize(string baseUrl, int version) { mBaseUrl = baseUrl; }

	// callback(progress 0..1 over all bundles, index of the bundle, all done, error or null).
	public void DownloadAssetBundle(string[] names, Action<float, int, bool, string> callback)
	{
		StartCoroutine(Download(names, callback));
	}

	IEnumerator Download(string[] names, Action<float, int, bool, string> callback)
	{
		for (int i = 0; i < names.Length; i++)
		{
			Engine.Record("AssetBundle download " + mBaseUrl + names[i]);
			WWW www = new WWW(mBaseUrl + names[i]);
			yield return www;
			if (www.error != null) { callback((float)i / names.Length, i, false, www.error); yield break; }
			Bundles[names[i]] = www.bytes;
			callback((float)(i + 1) / names.Length, i, false, null);
		}
		callback(1f, names.Length - 1, true, null);
	}

	public void LoadAssetBundle(string name, Action<bool, string> callback)
	{
		bool ok = Bundles.ContainsKey(name);
		callback(ok, ok ? null : "AssetBundle not downloaded: " + name);
	}

	// The asset is a blank placeholder named after it, removed at the end of the frame.
	public void GetAssetAsync(string bundle, string asset, Action<object, bool> callback)
	{
		if (!Bundles.ContainsKey(bundle)) { callback(null, false); return; }
		GameObject placeholder = new GameObject(asset);
		callback(placeholder, true);
		Destroy(placeholder);
	}
}
