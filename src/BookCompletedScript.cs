/*
 * Button handlers that look up objects by name on each call: both rewind the page scroller on the
 * object named BookManager, and OpenQuiz first fills the quiz board, then opens the quiz menu.
 */
using UnityEngine;
using beffio.OneMinuteGUI;

public class BookCompletedScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ReadAgain ()
	{
		GameObject.Find("BookManager").GetComponent<BookManager>().ResetPosition();
	}

	public void OpenQuiz ()
	{
		GameObject.Find("BookManager").GetComponent<QuizManager>().FillBoard();
		GameObject.Find("BookManager").GetComponent<BookManager>().ResetPosition();
		GameObject.Find("MenuManager").GetComponent<MenuManager>().GoToMenu(GameObject.Find("MenuManager").GetComponent<MenuManager>().quizMenu);
	}
}
