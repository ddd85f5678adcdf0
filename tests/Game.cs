using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes, with no saved settings, against a loopback asset server of the test's own.
/// </summary>
static class Game
{
	static readonly string stubs = Path.Combine(Root(AppContext.BaseDirectory), "stubs");

	// Serves the project's bundles under stubs/.
	public static readonly string assetServer = Serve(path => File.Exists(stubs + path) ? File.ReadAllBytes(stubs + path) : null);

	static string Root(string folder) => Directory.Exists(Path.Combine(folder, "stubs")) ? folder : Root(Path.GetDirectoryName(folder));

	// Answers GET path with files(path), or 404 where that is null.
	public static string Serve(Func<string, byte[]> files)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext context = await listener.GetContextAsync();
				byte[] body = files(context.Request.Url.AbsolutePath);
				context.Response.StatusCode = body == null ? 404 : 200;
				if (body != null)
					await context.Response.OutputStream.WriteAsync(body);
				context.Response.Close();
			}
		});
		return url;
	}

	// What the game logs from here on.
	public static StringWriter log;

	public static void Start(int scene = 1, string server = null)
	{
		PlayerPrefs.DeleteAll();
		Load(scene, server);
	}

	public static void Load(int scene = 1, string server = null)
	{
		Console.SetOut(log = new StringWriter());
		Scenes.assetServer = server ?? assetServer;
		Scenes.Register();
		SceneManager.LoadScene(scene);
		PlayerLoop.RunUntilIdle();
	}

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;
}
