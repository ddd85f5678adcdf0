/*
 * Drives the lesson list and the book reader of the main scene by calling LevelManager,
 * BookManager and BookCompletedScript methods directly, then reading back the children they create
 * by name and label or sprite name. Each test starts from Game.Start, which clears PlayerPrefs, so
 * the quiz and course keys begin at 0. Checks that children are gone come only after one
 * PlayerLoop.Frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class LessonTests
{
	/// <summary>
	/// Gives each child of the lesson holder as "name:label", the label being the first Text found
	/// under it, so a button g labelled g reads "g:g"; the arrays are compared in transform order.
	/// </summary>
	static string[] Buttons(LevelManager levels) =>
		levels.lessonContentHolder.transform.Cast<Transform>().Select(t => t.name + ":" + t.GetComponentInChildren<Text>().text).ToArray();

	[Fact]
	public void ChooseLevelListsTheChosenCoursesLessons()
	{
		Game.Start();
		var levels = Game.Find<LevelManager>("LevelManager");
		// The course is set on the field, so ChooseLevel builds the list for course 3 without
		// going through the course menu.
		levels.chosenCourse = 3;
		levels.ChooseLevel(2);
		Assert.Equal("Lesson 2", levels.lessonNumberText.text);
		Assert.Equal("o", levels.lessonLettersText.text);
		Assert.Equal(new[] { "g:g", "o:o", "c:c", "k:k" }, Buttons(levels));
		Assert.Equal("k", levels._lessonsOpened[4].name);
		// Opening the lesson menu must remove every button yet leave the holder active for the
		// next choice.
		levels.OpenLessonMenu();
		PlayerLoop.Frame();
		Assert.Empty(Buttons(levels));
		Assert.True(levels.lessonContentHolder.activeInHierarchy);
		// Course 5, level 1 must rebuild the list into the emptied holder, giving exactly four new
		// buttons.
		levels.chosenCourse = 5;
		levels.ChooseLevel(1);
		Assert.Equal("h", levels.lessonLettersText.text);
		Assert.Equal(new[] { "h:h", "b:b", "f:f", "l:l" }, Buttons(levels));
	}

	[Fact]
	public void NoLevelChosenMakesNoButtons()
	{
		Game.Start();
		var levels = Game.Find<LevelManager>("LevelManager");
		// Level 0 still writes its number but must yield an empty list.
		levels.ChooseLevel(0);
		Assert.Equal("Lesson 0", levels.lessonNumberText.text);
		Assert.Empty(Buttons(levels));
	}

	/// <summary>
	/// Starts a fresh game, picks the level on LevelManager and builds the book for it, so each
	/// book test begins with cleared PlayerPrefs.
	/// </summary>
	static BookManager OpenBook(int level)
	{
		Game.Start();
		Game.Find<LevelManager>("LevelManager").ChooseLevel(level);
		var books = Game.Find<BookManager>("BookManager");
		books.SpawnBook();
		return books;
	}

	/// <summary>
	/// Reads each child as "name:sprite"; with no Image or no sprite the null-conditional gives
	/// null, which concatenates as empty, so the completion panel reads
	/// "BookCompletedPanel(Clone):".
	/// </summary>
	static string[] Children(GameObject holder) =>
		holder.transform.Cast<Transform>().Select(t => t.name + ":" + t.GetComponent<Image>()?.sprite?.name).ToArray();

	[Fact]
	public void SpawnBookBuildsThePagesPanelAndButtons()
	{
		var books = OpenBook(2);
		// The new book has to sit at index 1 under bookMenu.
		Assert.Same(books.book.transform, books.bookMenu.transform.GetChild(1));
		Assert.Equal(new Vector2(1, 1), books.book.GetComponent<RectTransform>().anchorMax);
		// Level 2 gives four page images with the completion panel last, and one pagination button
		// per page, none with a sprite.
		Assert.Equal(new[] { "1:kvpa_L1-2-p1", "2:kvpa_L1-2-p2", "3:kvpa_L1-2-p3", "4:kvpa_L1-2-p4", "BookCompletedPanel(Clone):" }, Children(books.pageHolder));
		Assert.Equal(new[] { "Button1:", "Button2:", "Button3:", "Button4:" }, Children(books.paginationHolder));
		var pager = books.book.GetComponent<HorizontalScrollSnap>();
		// Five children mean pages 0 to 4; from 0, four NextScreen calls reach the panel and the
		// fifth must not move past index 4.
		for (int i = 0; i < 5; i++)
			pager.NextScreen();
		Assert.Equal(4, pager.CurrentPage);
		// PlaySound is checked only through what it writes to the console.
		books.PlaySound(3);
		Assert.EndsWith("3\n", Game.log.ToString());
		books.DeleteOpenLessons();
		PlayerLoop.Frame();
		Assert.Empty(Children(books.pageHolder));
		Assert.Empty(Children(books.paginationHolder));
	}

	[Fact]
	public void SecondSpawnBookOnlyLogs()
	{
		var books = OpenBook(1);
		GameObject first = books.book;
		// A second SpawnBook while a book exists must only log, keeping the same book and the
		// three pagination buttons of level 1.
		books.SpawnBook();
		PlayerLoop.Frame();
		Assert.Contains("book detected", Game.log.ToString());
		Assert.Same(first, books.book);
		Assert.Equal(3, books.paginationHolder.transform.childCount);
	}

	[Fact]
	public void SpawnBookAfterDeleteBookBuildsItAnew()
	{
		var books = OpenBook(1);
		books.DeleteBook();
		PlayerLoop.Frame();
		// Compared with == instead of Assert.Null, so the engine Object's equality can count the
		// destroyed book as null.
		Assert.True(books.book == null);
		Assert.Empty(Children(books.paginationHolder));
		// Rebuilding for level 3 must again place a book named Book at index 1, now with two pages
		// and two buttons.
		Game.Find<LevelManager>("LevelManager").ChooseLevel(3);
		books.SpawnBook();
		Assert.Equal("Book", books.bookMenu.transform.GetChild(1).name);
		Assert.Equal(new[] { "1:kvpa_L1-3-p1", "2:kvpa_L1-3-p2", "BookCompletedPanel(Clone):" }, Children(books.pageHolder));
		Assert.Equal(2, books.paginationHolder.transform.childCount);
	}

	[Fact]
	public void ClosingPanelReadsAgainAndOpensTheQuiz()
	{
		var books = OpenBook(1);
		var pager = books.book.GetComponent<HorizontalScrollSnap>();
		var panel = books.bookCompletedPanel.GetComponent<BookCompletedScript>();
		// Both panel actions must return the pager to page 0; OpenQuiz also hides bookMenu and
		// shows the quiz board.
		pager.NextScreen();
		panel.ReadAgain();
		Assert.Equal(0, pager.CurrentPage);
		pager.NextScreen();
		panel.OpenQuiz();
		Assert.Equal(0, pager.CurrentPage);
		var quiz = Game.Find<QuizManager>("BookManager");
		Assert.True(quiz.board[0].gameObject.activeInHierarchy);
		Assert.False(books.bookMenu.activeSelf);
		// The board has four slots; level 1's three pages fill the first three and leave the last
		// with no sprite.
		Assert.Equal(new[] { "kvpa_L1-1-p1", "kvpa_L1-1-p2", "kvpa_L1-1-p3", null }, quiz.board.Select(slot => slot.sprite?.name));
		Assert.Equal(1, PlayerPrefs.GetInt("completedQuiz1-1"));
	}

	[Fact]
	public void CourseIsCompletedOnceTheQuizOfEachLessonIsOpened()
	{
		var books = OpenBook(1);
		// The quiz is opened for levels 1 to 4 in turn, and completedCourse1 must stay 0 on every
		// pass.
		for (int level = 1; level <= 4; level++)
		{
			books.DeleteBook();
			PlayerLoop.Frame();
			Game.Find<LevelManager>("LevelManager").ChooseLevel(level);
			books.SpawnBook();
			Assert.Equal(0, PlayerPrefs.GetInt("completedCourse1"));
			books.bookCompletedPanel.GetComponent<BookCompletedScript>().OpenQuiz();
		}
		books.DeleteBook();
		PlayerLoop.Frame();
		// With no new ChooseLevel this builds level 4 again, and only this SpawnBook is expected
		// to set completedCourse1 to 1.
		books.SpawnBook();
		Assert.Equal(1, PlayerPrefs.GetInt("completedCourse1"));
		// FindChild under Canvas reaches CourseMenu even while it is inactive, which
		// GameObject.Find would not.
		var courses = GameObject.Find("Canvas").transform.FindChild("CourseMenu").GetComponent<PurchasesManager>();
		courses.UpdateCourseStatus();
		Assert.Equal("completed", courses.courses[0].GetComponent<Image>().sprite.name);
		Assert.Equal("unlocked", courses.courses[1].GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void OldLoaderSpawnsPagesAndLoadsThemFromTheCoursesBundle()
	{
		var books = OpenBook(1);
		books.DeleteOpenLessons();
		PlayerLoop.Frame();
		// The loop runs until idle so whatever the old loader schedules has finished; its three
		// pages end up with no sprite.
		books.VeryOldSpawnPages();
		PlayerLoop.RunUntilIdle();
		Assert.Equal(new[] { "1:", "2:", "3:" }, Children(books.pageHolder));
		Assert.Equal(3, books.paginationHolder.transform.childCount);
		Assert.Contains("Want to spawn imagesl1 - kvpa_L1-1-p3", Game.log.ToString());
	}
}
