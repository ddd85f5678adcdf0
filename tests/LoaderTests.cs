/*
 * Checks the asset loader and the video quad of the main scene. Each load request is followed by
 * PlayerLoop.RunUntilIdle, so loading from the loopback server has finished before a sprite is
 * read.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class LoaderTests
{
	[Fact]
	public void TestLoaderPutsTheNamedSpriteOnItsImages()
	{
		Game.Start();
		var loader = Game.Find<LoadAssets>("TestLoader");
		Game.Find<TestLoad>("TestLoader").TryToApply();
		PlayerLoop.RunUntilIdle();
		Assert.Equal("kvpa_L1-1-p1", loader.image.sprite.name);
		// The coroutine loads the same asset into testImage and logs success with the time taken.
		loader.StartCoroutine(loader.LoadImageAsyncTest());
		PlayerLoop.RunUntilIdle();
		Assert.Equal("kvpa_L1-1-p1", loader.testImage.sprite.name);
		Assert.Contains("Test kvpa_L1-1-p1 was loaded successfully in", Game.log.ToString());
	}

	[Fact]
	public void MissingAssetOrBundleLeavesNoSprite()
	{
		Game.Start();
		var loader = Game.Find<LoadAssets>("TestLoader");
		// A name absent from the bundle must leave the sprite null and log the failure.
		loader.assetName = "kvpa_L1-9-p9";
		Game.Find<TestLoad>("TestLoader").TryToApply();
		PlayerLoop.RunUntilIdle();
		Assert.Null(loader.image.sprite);
		Assert.Contains("kvpa_L1-9-p9 was not loaded successfully", Game.log.ToString());
		// No file of this name lies under stubs/, so the server answers 404 and the sprite stays
		// null.
		loader.assetBundleName = "imagesl99";
		Game.Find<TestLoad>("TestLoader").TryToApply();
		PlayerLoop.RunUntilIdle();
		Assert.Null(loader.image.sprite);
	}

	[Fact]
	public void VideoQuadShowsTheVideoWhilePlayingAndKeepsItWhenStopped()
	{
		Game.Start();
		var player = Game.Find<MediaPlayerCtrl>("VideoQuad");
		var quad = player.GetComponent<MeshRenderer>().material;
		Texture2D first = player.videoTexture;
		Assert.Same(first, quad.mainTexture);
		Assert.Same(first, player.GetComponent<AssignVideoTexture>().texture);
		player.videoTexture = new Texture2D();
		// While STOPPED the material keeps the first texture; PAUSED makes it take the player's
		// current one.
		player.state = MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED;
		PlayerLoop.Frame();
		Assert.Same(first, quad.mainTexture);
		player.state = MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED;
		PlayerLoop.Frame();
		Assert.Same(player.videoTexture, quad.mainTexture);
	}

	[Fact]
	public void VideoWithNoPlayerIsLoggedEachFrameAndTheLoopGoesOn()
	{
		Game.Start();
		Game.Find<AssignVideoTexture>("VideoQuad").mediaPlayerCtrl = null;
		Game.Find<VideoCopyTexture>("VideoQuad").m_srcVideo = null;
		// Clearing the log first leaves only these two frames' output, so exactly two
		// NullReferenceException entries show the loop goes on after each one.
		Game.log.GetStringBuilder().Clear();
		PlayerLoop.Frame();
		PlayerLoop.Frame();
		Assert.Equal(2, Regex.Matches(Game.log.ToString(), "NullReferenceException").Count);
	}
}
