/*
 * Downloads one asset bundle, or takes it from Unity's cache when that version is already stored,
 * while a loading panel shows progress. Start shows the panel and runs DownloadAndCache, which
 * waits for the cache system and polls the download to drive the labels and slider. It then either
 * shows the alert panel or swaps to the player menu. LoadImage and LoadSound read from that
 * finished download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class CachingLoad : MonoBehaviour {

	//your version
	public int version;

	private float progress; //how far the assetbundle has loaded
	private float downloadPercentage;

	public GameObject playerMenu;
	public GameObject loadingPanel;
	public GameObject alertPanel;

	public Text downloadingLessonsText;
	public Text downloadPercentageText;
	public Text versionText;
	public Slider slider;

	int dots = 1;

	//Our assetbundle in all of its glory
	public AssetBundleRequest request;
	public AssetBundle downloadedBundle;
	public WWW download;
	public string downloadPath = "http://assets.example/kidsvsphonics/AssetBundles/Android/fullbundle";

	void Start() {

		loadingPanel.SetActive (true);
		StartCoroutine (DownloadAndCache());
	}

	void Update () {

	}

	IEnumerator DownloadAndCache() {
		// Wait for the Caching system to be ready
		while (!Caching.ready) {
			yield return null;
		}

		// Download 
		download = WWW.LoadFromCacheOrDownload(downloadPath, version);
		print ("Download path set to " + download.url);

		// Wait for download to complete


		while (!download.isDone) {
			// Each pass shows the percentage, e.g. progress 0.423 gives "42.3 %". It then waits
			// 0.1 s plus three 0.25 s steps, so the label changes about every 0.85 s while the
			// slider moves every 0.25 s.
			downloadPercentage = download.progress*100;
			downloadPercentageText.text = downloadPercentage.ToString("F1") + " %";
			// update progress every 100 ms
			yield return new WaitForSeconds (0.1f);
			downloadingLessonsText.text = "Downloading Lessons";
			for (int i = 0; i < 3; i++) {
				progress = download.progress*100;
				slider.value = progress;
				downloadingLessonsText.text += ".";
				dots++;
				yield return new WaitForSeconds (0.25f);
			}
			dots = 0;
		}

		// A non-empty error string marks failure; the loading panel stays up and the alert panel
		// is shown over it.
		if (!string.IsNullOrEmpty (download.error)) {
			downloadingLessonsText.text = "Error: " + download.error;
			downloadPercentageText.text = string.Empty;
			alertPanel.SetActive (true);
			print ("Error: " + download.error + " on path " + downloadPath);
		} else {
			downloadingLessonsText.text = "Success";
			print ("success");
			playerMenu.SetActive (true);
			loadingPanel.SetActive (false);
			// Load the asset bundle
			downloadedBundle = download.assetBundle;
		}
	}

	public Sprite LoadImage(string imageToLoad) {
		// Needs a successful download; overwrites the shared request field, which LoadSound also
		// uses, and returns the asset cast to Sprite, or null if it is not one.
		request = download.assetBundle.LoadAssetAsync<Sprite> (imageToLoad);
		return request.asset as Sprite;
	}

	public AudioClip LoadSound(string soundToLoad) {
		request = download.assetBundle.LoadAssetAsync<AudioClip>(soundToLoad);
		return request.asset as AudioClip;
	}

	public void Quit() {
		Application.Quit ();
	}
}
