// Stand-in for Unity UI Extensions' HorizontalScrollSnap: a pager over the children of its child
// Content. Only the current screen is active, as only it shows through the scroll view.
namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public int CurrentPage { get; private set; }

		// Counts the children of Content as the screens.
		public void UpdateSize()
		{
			Transform content = transform.FindChild("Content");
			for (int i = 0; i < content.childCount; i++)
				content.GetChild(i).gameObject.SetActive(i == CurrentPage);
		}

		public void InitialSetup()
		{
			CurrentPage = 0;
			UpdateSize();
		}

		// A swipe to the next screen.
		public void NextScreen()
		{
			if (CurrentPage < transform.FindChild("Content").childCount - 1)
				CurrentPage++;
			UpdateSize();
		}
	}
}
