// Stand-in for the AssetBundle manager: it loads a named asset out of a bundle downloaded, once a
// bundle, from its base URL.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager
	{
		static string baseURL;
		static readonly Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();

		public static void SetSourceAssetBundleURL(string url) => baseURL = url;

		// These bundles have no manifest to load.
		public static IEnumerator Initialize() => null;

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			string url = baseURL + assetBundleName;
			if (!downloads.TryGetValue(url, out WWW download))
				downloads[url] = download = WWW.LoadFromCacheOrDownload(url, 0);
			return new AssetBundleLoadAssetOperation { download = download, assetName = assetName, type = type };
		}
	}

	// Busy while the bundle downloads.
	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		internal WWW download;
		internal string assetName;
		internal Type type;

		public object Current => null;
		public bool MoveNext() => !download.isDone;
		public void Reset() { }

		public T GetAsset<T>() where T : UnityEngine.Object => download.assetBundle?.LoadAssetAsync(assetName, type).asset as T;
	}
}
