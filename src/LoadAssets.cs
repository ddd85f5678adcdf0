/*
 * Loads sprites from asset bundles through AssetBundleManager and puts them into UI Images. Start
 * waits on Initialize, which sets the base bundle URL and runs the manifest request when the
 * manager returns one. The LoadImageAsync coroutines request a sprite by bundle and asset name,
 * wait for the operation, assign the result and log the time taken.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using AssetBundles;
using UnityEngine.UI;

public class LoadAssets : MonoBehaviour {
	public const string AssetBundlesOutputPath = "/AssetBundles/";
	public string bundleURL;

	private AssetBundle[] downloadedBundles;

	public string assetBundleName;
	public string assetName;

	public Image testImage;
	public Image image;

	public int version;


	IEnumerator Start () {

		yield return StartCoroutine(Initialize() );
	}

	// Initialize the downloading url and AssetBundleManifest object.
	protected IEnumerator Initialize() {
		// Set base downloading url.
		AssetBundleManager.SetSourceAssetBundleURL(bundleURL);

		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		var request = AssetBundleManager.Initialize();
		// Initialize can return null, in which case there is no manifest load to wait for.
		if (request != null) {
			yield return StartCoroutine(request);
		}
	}

	public IEnumerator LoadImageAsyncTest() {
		// Uses this component's bundle and asset names but targets testImage instead of image.
		yield return StartCoroutine(LoadImageAsync (assetBundleName, assetName, testImage));
	}


	public IEnumerator LoadImageAsync() {
		
		var startTime = Time.realtimeSinceStartup;
		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(Sprite));
		// A null operation ends the coroutine without changing image.sprite.
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);

		image.sprite = request.GetAsset<Sprite> ();
		// Calculate and display the elapsed time.
		var elapsedTime = Time.realtimeSinceStartup - startTime;
		// realtimeSinceStartup keeps the timing independent of Time.timeScale; the message says
		// "was not" when the sprite came back null.
		Debug.Log(assetName + (image.sprite == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
	}
	/// <summary>
	/// Same steps as the parameterless version, with caller-supplied names and target Image; the
	/// testImage parameter hides the field of that name.
	/// </summary>
	public IEnumerator LoadImageAsync(string testBundleName, string testSpriteName, Image testImage) {
		var startTime = Time.realtimeSinceStartup;
		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(testBundleName, testSpriteName, typeof(Sprite));
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);

		testImage.sprite = request.GetAsset<Sprite> ();
		// Calculate and display the elapsed time.
		var elapsedTime = Time.realtimeSinceStartup - startTime;
		Debug.Log("Test " + testSpriteName + (testImage.sprite == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
	}
}
