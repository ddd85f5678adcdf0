// Stand-in for the Unity engine's UI (UnityEngine.UI), scene manager (UnityEngine.SceneManagement) and
// networking namespace (UnityEngine.Networking, of which the scripts call nothing): plain values.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Slider : Component
	{
		public float value;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) => PlayerLoop.LoadScene(sceneBuildIndex);
	}
}

namespace UnityEngine.Networking
{
}
