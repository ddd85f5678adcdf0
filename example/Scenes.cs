/*
 * Builds the game's two scenes in code. Register hands them to the PlayerLoop as the builders of
 * build indexes 0 and 1, and PlayerLoop.Frame runs one at the end of a frame, after it has torn
 * down the old scene. Every object comes from Add, which makes, parents and activates it and adds
 * one component; the scene then sets that component's fields. Awake and Start run only in a later
 * frame, so every field set here is in place before any script message.
 */
using System.Linq;
using AssetBundles;
using beffio.OneMinuteGUI;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The game's two scenes, built in code as their scene files would be: every object named as the
/// scripts find it and every field set as the inspector would.
/// </summary>
public static class Scenes
{
	// Where the asset server is; the bundles lie under its AssetBundles/Android/.
	public static string assetServer = "http://127.0.0.1:8000/";

	// The letters of each course's lessons; entry 0 is no lesson.
	public static readonly string[][] letters =
	{
		new[] { "", "s", "a", "t", "p" }, new[] { "", "i", "n", "m", "d" }, new[] { "", "g", "o", "c", "k" },
		new[] { "", "ck", "e", "u", "r" }, new[] { "", "h", "b", "f", "l" }, new[] { "", "ai", "j", "oa", "ie" },
		new[] { "", "ee", "or", "z", "w" }, new[] { "", "ng", "v", "oo", "y" }, new[] { "", "x", "ch", "sh", "th" },
		new[] { "", "qu", "ou", "oi", "ue" }, new[] { "", "er", "ar" }, new[] { "", "ay", "ea", "igh" },
	};

	// Pages in each lesson's book.
	public static int Pages(int level) => 2 + level % 3;

	/// <summary>
	/// The keys are the build indexes that SceneManager.LoadScene takes. An index with no entry
	/// makes PlayerLoop.Frame throw KeyNotFoundException when that load takes effect.
	/// </summary>
	public static void Register()
	{
		PlayerLoop.scenes[0] = Splash;
		PlayerLoop.scenes[1] = MainScene;
	}

	static void Splash()
	{
		// The Image is on a child of the Splash root. So the screen lists Splash, which shows
		// nothing itself, with Logo indented under it reading sprite=splash.
		Add<Image>(Add<ChangeLevel>(null, "Splash").gameObject, "Logo").sprite = new Sprite { name = "splash" };
	}

	static void MainScene()
	{
		// Canvas carries only its transform and every menu is its child. MenuManager.GoToMenu
		// keeps only the given menu active among its siblings, so it switches among these. Of the
		// Canvas children only LoadingPanel starts active.
		var canvas = new GameObject("Canvas");
		var menus = Add<MenuManager>(null, "MenuManager");

		var bundleManager = Add<CachingLoad>(null, "BundleManager");
		var loading = Add<Image>(canvas, "LoadingPanel");
		bundleManager.loadingPanel = loading.gameObject;
		// assetServer is read when this scene is built, not at Register. Changing it before scene
		// 1 loads moves this path and the TestLoader URL alike.
		bundleManager.downloadPath = assetServer + "AssetBundles/Android/fullbundle";
		bundleManager.downloadingLessonsText = Add<Text>(loading.gameObject, "DownloadingLessonsText");
		bundleManager.downloadPercentageText = Add<Text>(loading.gameObject, "DownloadPercentageText");
		bundleManager.versionText = Add<Text>(loading.gameObject, "VersionText");
		bundleManager.slider = Add<Slider>(loading.gameObject, "Slider");
		bundleManager.alertPanel = Add<Image>(canvas, "AlertPanel", false).gameObject;
		Add<Text>(bundleManager.alertPanel, "AlertText").text = "Could not download the lessons.";

		var username = Add<MainMenuUsername>(canvas, "PlayerMenu", false);
		bundleManager.playerMenu = username.gameObject;
		username.usernameText1 = Add<Text>(username.gameObject, "GreetingText");
		username.usernameText2 = Add<Text>(username.gameObject, "ProfileText");
		// The tint is not white, so the screen prints it: color=RGBA(0.2, 0.7, 0.3, 1), with alpha
		// defaulting to 1.
		Add<Button>(username.gameObject, "StartButton").gameObject.AddComponent<Image>().color = new Color(0.2f, 0.7f, 0.3f);

		var levelManager = Add<LevelManager>(null, "LevelManager");
		var lessonMenu = Add<Image>(canvas, "LessonMenu", false).gameObject;
		menus.lessonMenu = lessonMenu;
		levelManager.chosenCourse = 1;
		// This sets the public fields lettersInCourse1 to lettersInCourse12 by name; course 2, for
		// instance, gets i, n, m, d after the empty entry 0. A name that LevelManager lacks makes
		// GetField return null and SetValue throw, which stops the scene build.
		for (int course = 1; course <= 12; course++)
			typeof(LevelManager).GetField("lettersInCourse" + course).SetValue(levelManager, letters[course - 1]);
		levelManager.lessonNumberText = Add<Text>(lessonMenu, "LessonNumberText");
		levelManager.lessonLettersText = Add<Text>(lessonMenu, "LessonLettersText");
		levelManager.lessonContentHolder = Add<Image>(lessonMenu, "LessonContent").gameObject;
		levelManager._lessonsOpened = new GameObject[8];

		// Prefabs is an inactive root that holds templates. Objects under it are not active in the
		// hierarchy, so GameObject.Find skips them, the screen omits them and their behaviours get
		// no Awake, Start or Update. Each template keeps its own active flag set, so an
		// Instantiate copy, made as a new root, is live at once.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		levelManager.lessonButton = Add<Button>(prefabs, "LessonButton").gameObject;
		Add<Text>(levelManager.lessonButton, "Label");

		var bookManager = Add<BookManager>(null, "BookManager");
		var quizManager = bookManager.gameObject.AddComponent<QuizManager>();
		bookManager.levelManagerGameObject = levelManager.gameObject;
		// The books are indexed by course number, so entry 0 is empty. Course c has letters[c -
		// 1].Length - 1 lessons, and lesson l has 2 + l % 3 pages. Course 1's four lessons give {
		// 3, 4, 2, 3 }, and course 11's two give { 3, 4 }.
		bookManager.books = Enumerable.Range(0, 13).Select(course => new BookManager.Book
		{
			pagesInLevel = course == 0 ? new int[0] : Enumerable.Range(1, letters[course - 1].Length - 1).Select(Pages).ToArray()
		}).ToArray();
		bookManager.pagesOpened = new GameObject[8];
		bookManager.cachedImages = new Sprite[8];
		bookManager.bookMenu = Add<Image>(canvas, "BookMenu", false).gameObject;
		Add<Image>(bookManager.bookMenu, "Background");
		bookManager.paginationHolder = Add<Image>(bookManager.bookMenu, "Pagination").gameObject;
		bookManager.page = Add<Image>(prefabs, "Page").gameObject;
		bookManager.paginationButton = Add<Button>(prefabs, "PaginationButton").gameObject;
		bookManager.paginationButton.AddComponent<Image>();
		bookManager.bookCompletedPanelPrefab = Add<BookCompletedScript>(prefabs, "BookCompletedPanel").gameObject;
		Add<Text>(bookManager.bookCompletedPanelPrefab, "WellDoneText").text = "Well done!";
		bookManager.pageHolderPrefab = Add<HorizontalScrollSnap>(prefabs, "Book").gameObject;
		// HorizontalScrollSnap looks up its pages under a child named Content, so the Book
		// template needs one.
		new GameObject("Content").transform.SetParent(bookManager.pageHolderPrefab.transform);

		menus.quizMenu = Add<Image>(canvas, "QuizMenu", false).gameObject;
		var board = new GameObject("Board");
		board.transform.SetParent(menus.quizMenu.transform);
		// This makes Slot1 to Slot4. FillBoard puts cachedImages[i + 1] into slot i, so the board
		// shows entries 1 to 4 of the cached images.
		quizManager.board = Enumerable.Range(1, 4).Select(slot => Add<Image>(board, "Slot" + slot)).ToArray();

		var courses = Add<PurchasesManager>(canvas, "CourseMenu", false);
		courses.courses = Enumerable.Range(1, 12).Select(course => Add<Image>(courses.gameObject, "Course" + course).gameObject).ToArray();
		courses.unlockLevelText = Add<Text>(courses.gameObject, "UnlockLevelText");
		courses.completedSprite = new Sprite { name = "completed" };
		courses.lockedSprite = new Sprite { name = "locked" };
		courses.unlockedSprite = new Sprite { name = "unlocked" };

		var purchaser = Add<Purchaser>(canvas, "PurchaseMenu", false);
		purchaser.alertText = Add<Text>(purchaser.gameObject, "PurchaseAlertText");
		purchaser.restoreButton = Add<Button>(purchaser.gameObject, "RestoreButton").gameObject;

		var settings = Add<Image>(canvas, "SettingsMenu", false).gameObject;
		var gameManager = Add<GameManager>(null, "GameManager");
		gameManager.version = 12;
		gameManager.videoQualityText = Add<Text>(settings, "VideoQualityText");
		gameManager.audioEnabledText = Add<Text>(settings, "AudioEnabledText");
		gameManager.aboutVersionText = Add<Text>(settings, "AboutVersionText");
		gameManager.loadingVersionText = bundleManager.versionText;
		gameManager.audioSource = gameManager.gameObject.AddComponent<AudioSource>();
		gameManager.audioSource.volume = 0.25f;

		var loader = Add<LoadAssets>(null, "TestLoader");
		loader.bundleURL = assetServer + "AssetBundles/Android/";
		loader.assetBundleName = "imagesl1";
		loader.assetName = "kvpa_L1-1-p1";
		loader.image = Add<Image>(loader.gameObject, "LoaderImage");
		loader.testImage = Add<Image>(loader.gameObject, "LoaderTestImage");
		var testLoad = loader.gameObject.AddComponent<TestLoad>();
		testLoad.loadAssets = loader;
		testLoad.testImage = loader.testImage;

		var player = Add<MediaPlayerCtrl>(null, "VideoQuad");
		player.state = MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
		player.videoTexture = new Texture2D { name = "VideoFrame" };
		player.gameObject.AddComponent<MeshRenderer>();
		player.gameObject.AddComponent<VideoCopyTexture>().m_srcVideo = player;
		player.gameObject.AddComponent<AssignVideoTexture>().mediaPlayerCtrl = player;
	}

	// A new object under parent (or a root) with a component of type T.
	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
	{
		// The GameObject constructor already makes the object a root, so with no parent it stays
		// one. With a parent, SetParent appends it, so the screen order follows creation order.
		var gameObject = new GameObject(name);
		if (parent != null)
			gameObject.transform.SetParent(parent.transform);
		gameObject.SetActive(active);
		return gameObject.AddComponent<T>();
	}
}
