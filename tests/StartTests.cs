/*
 * Covers the splash scene, the bundle download behind the player menu, the settings and the
 * greeting. Download tests hand Game.Start a loopback server of their own; WWW fetches in the
 * background, and the bundle is read as a zip whose entries become assets named without their
 * extension.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

public class StartTests
{
	[Fact]
	public void SplashLoadsTheMainSceneAfterTwoSeconds()
	{
		// Game.Start runs the loop until idle, so it returns only after the splash has passed to
		// the main scene; at least 2 seconds must elapse, with 30 as a loose upper bound.
		var clock = Stopwatch.StartNew();
		Game.Start(0);
		Assert.InRange(clock.Elapsed.TotalSeconds, 2, 30);
		Assert.Null(GameObject.Find("Splash"));
		Assert.NotNull(GameObject.Find("BundleManager"));
	}

	[Fact]
	public void DownloadShowsThePlayerMenuAndGivesAssetsByName()
	{
		var zip = new MemoryStream();
		// leaveOpen keeps zip usable after the archive is disposed, and disposing it completes the
		// archive before ToArray reads it.
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		{
			archive.CreateEntry("kvpa_L2-1-p1.png");
			archive.CreateEntry("tap.wav");
		}
		// Only the bundle path is answered; kvpa_L2-1-p1.png gives the asset kvpa_L2-1-p1 and
		// tap.wav gives tap.
		Game.Start(1, Game.Serve(path => path == "/AssetBundles/Android/fullbundle" ? zip.ToArray() : null));
		var lessons = Game.Find<CachingLoad>("BundleManager");
		Assert.Equal("Success", lessons.downloadingLessonsText.text);
		Assert.True(lessons.playerMenu.activeSelf);
		Assert.False(lessons.loadingPanel.activeSelf);
		Assert.Equal("kvpa_L2-1-p1", lessons.LoadImage("kvpa_L2-1-p1").name);
		Assert.Equal("tap", lessons.LoadSound("tap").name);
		Assert.Null(lessons.LoadImage("kvpa_L2-1-p2"));
		lessons.Quit();
		Assert.True(PlayerLoop.quit);
		// quit is static, so it is reset to keep it from reaching later tests.
		PlayerLoop.quit = false;
	}

	[Fact]
	public void FailedDownloadShowsTheAlert()
	{
		Game.Start(1, Game.Serve(path => null));
		var lessons = Game.Find<CachingLoad>("BundleManager");
		// Every path answers 404, and the download error is the status code and reason phrase,
		// giving "404 Not Found" after "Error: ".
		Assert.Equal("Error: 404 Not Found", lessons.downloadingLessonsText.text);
		Assert.Equal("", lessons.downloadPercentageText.text);
		Assert.True(lessons.alertPanel.activeSelf);
		Assert.False(lessons.playerMenu.activeSelf);
		// assetServer ends with a slash, so the logged path is the server plus
		// AssetBundles/Android/fullbundle.
		Assert.Contains("on path " + Scenes.assetServer + "AssetBundles/Android/fullbundle", Game.log.ToString());
	}

	[Fact]
	public void SettingsToggleAndShow()
	{
		Game.Start();
		var settings = Game.Find<GameManager>("GameManager");
		Assert.Equal("v1.0 (12)", settings.loadingVersionText.text);
		Assert.Equal("v1.0 (12)", settings.aboutVersionText.text);
		Assert.Equal("480p", settings.videoQualityText.text);
		Assert.Equal("On", settings.audioEnabledText.text);
		settings.ToggleQuality();
		Assert.Equal("720p", settings.videoQualityText.text);
		settings.ToggleQuality();
		Assert.Equal("480p", settings.videoQualityText.text);
		settings.ToggleAudio();
		Assert.Equal("Off", settings.audioEnabledText.text);
		Assert.True(AudioListener.pause);
		settings.ToggleAudio();
		Assert.Equal("On", settings.audioEnabledText.text);
		Assert.False(AudioListener.pause);
		// ToggleMusic(0) mutes the music; ToggleSilentMusic then flips the volume between 0.25 and
		// 0, and ToggleMusic(1) restores 0.25.
		settings.ToggleMusic(0);
		Assert.Equal(0f, settings.audioSource.volume);
		settings.ToggleSilentMusic();
		Assert.Equal(0.25f, settings.audioSource.volume);
		settings.ToggleSilentMusic();
		Assert.Equal(0f, settings.audioSource.volume);
		settings.ToggleMusic(1);
		Assert.Equal(0.25f, settings.audioSource.volume);
		settings.OpenLink("https://example.org/help");
		Assert.Contains("https://example.org/help", Game.log.ToString());
	}

	[Fact]
	public void SavedSettingsAreReadBackWhenTheSceneIsBuiltAgain()
	{
		Game.Start();
		Game.Find<GameManager>("GameManager").ToggleQuality();
		Game.Find<GameManager>("GameManager").ToggleAudio();
		// Game.Load rebuilds the scene without clearing PlayerPrefs, unlike Start, so the toggled
		// settings must be read back.
		Game.Load();
		var settings = Game.Find<GameManager>("GameManager");
		Assert.Equal("720p", settings.videoQualityText.text);
		Assert.Equal("Off", settings.audioEnabledText.text);
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void PlayerMenuGreetsTheSavedUser()
	{
		Game.Start();
		var start = GameObject.Find("StartButton");
		Assert.Equal("Welcome!", Game.Text("GreetingText"));
		Assert.False(start.GetComponent<Button>().interactable);
		Assert.Equal(Color.gray, start.GetComponent<Image>().color);
		// The saved user is picked up on the next frame, enabling the start button and taking it
		// off gray.
		PlayerPrefs.SetString("currentUser", "Ada");
		PlayerLoop.Frame();
		Assert.Equal("Hello Ada!", Game.Text("GreetingText"));
		Assert.Equal("Hello Ada!", Game.Text("ProfileText"));
		Assert.True(start.GetComponent<Button>().interactable);
		Assert.NotEqual(Color.gray, start.GetComponent<Image>().color);
	}
}
