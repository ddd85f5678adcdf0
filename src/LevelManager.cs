/*
 * Tracks the chosen course and lesson and builds that course's lesson list. UpdateLessons reads
 * the lesson saved in PlayerPrefs and shows its number and letters. When a lesson is set, it
 * spawns one button per letter entry into lessonContentHolder and records each in _lessonsOpened.
 * ChooseLevel saves a new lesson and rebuilds; OpenLessonMenu switches menus and destroys the
 * recorded buttons. CheckQuizCompletion reads per-lesson quiz flags and sets a course flag, taking
 * the lesson count from BookManager.
 */
using UnityEngine;
using UnityEngine.UI;
using beffio.OneMinuteGUI;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Picks which lettersInCourseN array is used (1 to 12). BookManager indexes books with it
	/// directly, so books needs an entry at this index. This class only reads it.
	/// </summary>
	public int chosenCourse;
	/// <summary>
	/// Reloaded from the PlayerPrefs key chosenLevel on each UpdateLessons; it is 0 when the key is
	/// missing.
	/// </summary>
	public int chosenLevel;

	/// <summary>
	/// Entry 0 feeds the letters label only when chosenLevel is 0. Buttons come from entries 1
	/// onward, so an array of length 6 gives five buttons. chosenLevel must stay below the array's
	/// length.
	/// </summary>
	public string[] lettersInCourse1;
	public string[] lettersInCourse2;
	public string[] lettersInCourse3;
	public string[] lettersInCourse4;
	public string[] lettersInCourse5;
	public string[] lettersInCourse6;
	public string[] lettersInCourse7;
	public string[] lettersInCourse8;
	public string[] lettersInCourse9;
	public string[] lettersInCourse10;
	public string[] lettersInCourse11;
	public string[] lettersInCourse12;

	public GameObject lessonButton;
	public GameObject lessonContentHolder;
	public Text lessonNumberText;
	public Text lessonLettersText;
	/// <summary>
	/// Filled at indices 1 to Length-1 of the course's letters array, so it needs at least that
	/// length; slot 0 is left untouched.
	/// </summary>
	public GameObject[] _lessonsOpened;

	void Start () 
	{
		UpdateLessons ();
	}

	public void UpdateLessons ()
	{
		// Read back here so a level saved by ChooseLevel is picked up before anything is shown.
		chosenLevel = PlayerPrefs.GetInt("chosenLevel");
		lessonNumberText.text = "Lesson "+chosenLevel;

		// Course 2 with chosenLevel 3 shows "Lesson 3" above lettersInCourse2[3]. A course outside
		// 1 to 12 matches no case and leaves the letters label unchanged.
		switch (chosenCourse)
		{
		case 1:
			lessonLettersText.text = lettersInCourse1[chosenLevel];
			break;
		case 2:
			lessonLettersText.text = lettersInCourse2[chosenLevel];
			break;
		case 3:
			lessonLettersText.text = lettersInCourse3[chosenLevel];
			break;
		case 4:
			lessonLettersText.text = lettersInCourse4[chosenLevel];
			break;
		case 5:
			lessonLettersText.text = lettersInCourse5[chosenLevel];
			break;
		case 6:
			lessonLettersText.text = lettersInCourse6[chosenLevel];
			break;
		case 7:
			lessonLettersText.text = lettersInCourse7[chosenLevel];
			break;
		case 8:
			lessonLettersText.text = lettersInCourse8[chosenLevel];
			break;
		case 9:
			lessonLettersText.text = lettersInCourse9[chosenLevel];
			break;
		case 10:
			lessonLettersText.text = lettersInCourse10[chosenLevel];
			break;
		case 11:
			lessonLettersText.text = lettersInCourse11[chosenLevel];
			break;
		case 12:
			lessonLettersText.text = lettersInCourse12[chosenLevel];
			break;
		}


		// Lesson 0 means none is chosen, so no buttons are made. Each pass adds a new set of
		// buttons without removing earlier ones. The recorded slots are overwritten, so
		// DeleteOpenLessons reaches only the newest set.
		if (chosenLevel != 0)
		{

			switch (chosenCourse)
			{
				// Every case below repeats this block, differing only in its letters array and the
				// logged book number.
				case 1:
				Debug.Log ("spawning book 1, which has " + lettersInCourse1.Length + " lessons");
				// Starts at 1 to skip entry 0; for a lettersInCourse1 of length 6 this makes
				// buttons for entries 1 to 5.
				for(int i = 1 ;  i < lettersInCourse1.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					// The letter string is both the object name and the visible label, so
					// duplicate entries give buttons with identical names.
					tempLessonButton.transform.name = lettersInCourse1[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse1[i];
					// Parenting after instantiation puts each button last under
					// lessonContentHolder, so buttons appear in array order.
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					// Stored at the same index as its letter entry.
					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 2:
				Debug.Log ("spawning book 2, which has " + lettersInCourse2.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse2.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse2[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse2[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 3:
				Debug.Log ("spawning book 3, which has " + lettersInCourse3.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse3.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse3[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse3[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 4:
				Debug.Log ("spawning book 4, which has " + lettersInCourse4.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse4.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse4[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse4[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 5:
				Debug.Log ("spawning book 5, which has " + lettersInCourse5.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse5.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse5[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse5[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 6:
				Debug.Log ("spawning book 6, which has " + lettersInCourse6.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse6.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse6[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse6[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 7:
				Debug.Log ("spawning book 7, which has " + lettersInCourse7.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse7.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse7[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse7[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 8:
				Debug.Log ("spawning book 8, which has " + lettersInCourse8.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse8.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse8[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse8[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 9:
				Debug.Log ("spawning book 9, which has " + lettersInCourse9.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse9.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse9[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse9[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 10:
				Debug.Log ("spawning book 10, which has " + lettersInCourse10.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse10.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse10[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse10[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 11:
				Debug.Log ("spawning book 11, which has " + lettersInCourse11.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse11.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse11[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse11[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;

				case 12:
				Debug.Log ("spawning book 12, which has " + lettersInCourse12.Length + " lessons");
				for(int i = 1 ;  i < lettersInCourse12.Length ; i++)
				{
					GameObject tempLessonButton = (GameObject)Instantiate(lessonButton, lessonContentHolder.transform.position, lessonContentHolder.transform.rotation);
					tempLessonButton.transform.name = lettersInCourse12[i];
					tempLessonButton.GetComponentInChildren<Text>().text = lettersInCourse12[i];
					tempLessonButton.transform.SetParent (lessonContentHolder.transform);

					_lessonsOpened[i] = tempLessonButton;
				}
				break;
			}
		}
	}
	
	public void ChooseLevel (int levelChosen)
	{
		// Saved first because UpdateLessons reads the level back from PlayerPrefs, not from this
		// argument.
		PlayerPrefs.SetInt("chosenLevel",levelChosen);
		// Rebuilds without calling DeleteOpenLessons, so buttons already present stay.
		UpdateLessons();
	}

	/// <summary>
	/// Marks the chosen course completed once the quiz of each of its lessons is.
	/// </summary>
	public void CheckQuizCompletion ()
	{
		// The lesson count is the number of levels listed for this course in BookManager, found by
		// object name on each call.
		int lessons = GameObject.Find("BookManager").GetComponent<BookManager>().books[chosenCourse].pagesInLevel.Length;
		// Levels are checked from 1 to that count. With zero levels the loop does not run and the
		// course is marked completed.
		for (int level = 1; level <= lessons; level++)
		{
			// A missing key reads as 0 and stops the check. For course 2 with three levels, this
			// reads completedQuiz2-1, completedQuiz2-2 and completedQuiz2-3.
			if (PlayerPrefs.GetInt("completedQuiz" + chosenCourse + "-" + level) != 1)
			{
				return;
			}
		}
		// Only ever set to 1 here; a later failing check returns early and leaves an earlier 1 in
		// place.
		PlayerPrefs.SetInt("completedCourse" + chosenCourse, 1);
	}

	public void OpenLessonMenu ()
	{
		// The menu switch comes before the buttons are destroyed, but Destroy takes effect at the
		// end of the frame either way.
		GameObject.Find("MenuManager").GetComponent<MenuManager>().GoToMenu(GameObject.Find("MenuManager").GetComponent<MenuManager>().lessonMenu);
		Debug.Log ("Opening menu");
		DeleteOpenLessons();
	}

	/// <summary>
	/// Destroys every recorded button.
	/// </summary>
	public void DeleteOpenLessons()
	{
		// Walks the whole array, including slot 0, which UpdateLessons never fills.
		for (int i = 0; i < _lessonsOpened.Length ; i++)
		{
			Destroy(_lessonsOpened[i]);
		}
	}
}
