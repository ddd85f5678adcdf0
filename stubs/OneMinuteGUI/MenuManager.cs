// Stand-in for One Minute GUI's menu manager: it switches menus.
using UnityEngine;

namespace beffio.OneMinuteGUI
{
	public class MenuManager : MonoBehaviour
	{
		public GameObject quizMenu;
		public GameObject lessonMenu;

		// Shows the menu and hides the menus beside it.
		public void GoToMenu(GameObject menu)
		{
			foreach (Transform sibling in menu.transform.parent)
				sibling.gameObject.SetActive(sibling == menu.transform);
		}
	}
}
