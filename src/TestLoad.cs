/*
 * Triggers a sprite load on a linked LoadAssets component: TryToApply starts Apply, which waits on
 * LoadImageAsync() using that component's own bundle and asset fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestLoad : MonoBehaviour {


	public string testBundleName;
	public string testSpriteName;
	public Image testImage;
	public Image testImage2;

	public LoadAssets loadAssets;

	// Use this for initialization
	public void Start () {
		print ("Applying");

	}

	public void TryToApply () {
		print ("pushed");
		StartCoroutine(Apply());
	}

	public IEnumerator Apply () {
		print("Applying");
		yield return StartCoroutine(loadAssets.LoadImageAsync());
	}

	void Update() {
		
	}

}
