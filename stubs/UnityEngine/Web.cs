// Stand-in for the Unity engine's downloads and asset bundles (Caching, WWW, AssetBundle): a download
// runs over HTTP in the background, and a bundle is a zip archive with one asset an entry, named by
// its file name without the extension.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready => true;
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		public readonly string url;
		public volatile bool isDone;
		public float progress;
		public string error;
		byte[] bytes;
		AssetBundle bundle;

		WWW(string url)
		{
			this.url = url;
			Task.Run(Fetch);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		async Task Fetch()
		{
			try
			{
				using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				long length = response.Content.Headers.ContentLength ?? 0;
				using Stream body = await response.Content.ReadAsStreamAsync();
				var received = new MemoryStream();
				var buffer = new byte[8192];
				for (int n; (n = await body.ReadAsync(buffer)) > 0; )
				{
					received.Write(buffer, 0, n);
					progress = length > 0 ? (float)received.Length / length : 0;
				}
				bytes = received.ToArray();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			progress = 1;
			isDone = true;
		}

		// One bundle object for the download; null while it runs or where it failed.
		public AssetBundle assetBundle => bundle ??= bytes == null ? null : new AssetBundle { zip = bytes, name = url };
	}

	public class AssetBundle : Object
	{
		internal byte[] zip;

		public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));

		// A new asset of the type, named after the entry; none where the bundle lacks the name.
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			using var archive = new ZipArchive(new MemoryStream(zip));
			bool found = archive.Entries.Any(e => Path.GetFileNameWithoutExtension(e.Name) == name);
			var asset = found ? (Object)Activator.CreateInstance(type) : null;
			if (found)
				asset.name = name;
			return new AssetBundleRequest { asset = asset };
		}
	}

	public class AssetBundleRequest
	{
		public Object asset;
	}
}
