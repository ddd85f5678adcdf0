using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the open book's pages on the quiz board. Sits beside BookManager.
/// </summary>
public class QuizManager : MonoBehaviour {

	public Image[] board;

	/// <summary>
	/// Slot i of the board shows page i + 1. Nothing takes answers, so reaching the quiz completes
	/// the open lesson's quiz.
	/// </summary>
	public void FillBoard ()
	{
		BookManager bookManager = GetComponent<BookManager>();
		LevelManager levelManager = bookManager.levelManagerGameObject.GetComponent<LevelManager>();

		for (int i = 0; i < board.Length ; i++)
		{
			board[i].sprite = bookManager.cachedImages[i+1];
		}
		PlayerPrefs.SetInt("completedQuiz" + levelManager.chosenCourse + "-" + levelManager.chosenLevel, 1);
	}
}
