using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the part of Unity's editor and player. It builds the scenes, runs the player loop
/// and takes button presses as typed lines, "object method [argument]", printing the screen after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		PlayerLoop.sceneLoaded = index => Console.Write("-- scene " + index + " --\n" + Screen());
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		PlayerLoop.RunUntilIdle();
		Console.Write(Screen());
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
			Console.Write(Press(line));
	}

	/// <summary>
	/// Calls a public method on a component of the active object, as a button's click does, runs frames
	/// until no coroutine is pending and gives the screen.
	/// </summary>
	public static string Press(string line)
	{
		string[] words = line.Split(' ', 3);
		GameObject target = GameObject.Find(words[0]);
		var calls = target == null || words.Length < 2 ? new (MonoBehaviour, MethodInfo)[0] :
			from component in target.GetComponents<MonoBehaviour>()
			from method in component.GetType().GetMethods()
			where method.Name == words[1] && method.GetParameters().Length == words.Length - 2
			select (component, method);
		if (!calls.Any())
			return "No active object with the method: " + line + "\n";
		var (behaviour, call) = calls.First();
		try
		{
			object[] arguments = call.GetParameters().Select(p => Argument(p.ParameterType, words[2])).ToArray();
			object result = call.Invoke(behaviour, arguments);
			if (call.ReturnType != typeof(void))
				Console.WriteLine(result ?? "null");
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		PlayerLoop.RunUntilIdle();
		return Screen();
	}

	static object Argument(Type type, string text) =>
		type == typeof(int) ? int.Parse(text) :
		type == typeof(GameObject) ? PlayerLoop.All().First(g => g.name == text) : text;

	/// <summary>
	/// Every active object that shows something, indented under its parents, with what it shows.
	/// </summary>
	public static string Screen() => "== screen ==\n" + string.Concat(PlayerLoop.Roots.Select(root => Describe(root, "")));

	static string Describe(Transform t, string indent)
	{
		GameObject g = t.gameObject;
		if (!g.activeSelf)
			return "";
		string shows = (g.GetComponent<Text>() is Text text ? " text=\"" + text.text.Replace("\n", "\\n") + "\"" : "")
			+ (g.GetComponent<Image>() is Image image ? " sprite=" + (image.sprite ? image.sprite.name : "none") + (image.color.Equals(Color.white) ? "" : " color=" + image.color) : "")
			+ (g.GetComponent<Button>() is Button button ? " interactable=" + button.interactable : "")
			+ (g.GetComponent<Slider>() is Slider slider ? " value=" + slider.value : "")
			+ (g.GetComponent<MeshRenderer>() is MeshRenderer mesh ? " texture=" + (mesh.material.mainTexture ? mesh.material.mainTexture.name : "none") : "")
			+ (g.GetComponent<AudioSource>() is AudioSource audio ? " volume=" + audio.volume + " paused=" + AudioListener.pause : "");
		string children = string.Concat(t.Cast<Transform>().Select(child => Describe(child, indent + "  ")));
		return shows == "" && children == "" ? "" : indent + t.name + shows + "\n" + children;
	}
}
