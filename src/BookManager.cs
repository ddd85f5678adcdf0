/*
 * Builds the page book for the course and level chosen in LevelManager. SpawnBook makes a
 * full-screen scroll view under bookMenu and fills it with books[course].pagesInLevel[level-1]
 * pages, each given a sprite from the CachingLoad component on the object named BundleManager. It
 * then appends the completion panel and one pagination button per page, and resizes the scroll
 * snap. Start caches LevelManager and waits for the asset bundle manifest. The delete methods
 * remove pages and buttons, and SpawnBook builds again only once book is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using AssetBundles;
using System.Collections;

public class BookManager : MonoBehaviour {

	/// <summary>
	/// Page count per level: entry level-1 holds that level's page count, so level 3 reads
	/// pagesInLevel[2].
	/// </summary>
	[System.Serializable]
	public struct Book
	{
		public int[] pagesInLevel;
	}

	/// <summary>
	/// Indexed by LevelManager.chosenCourse itself, not course minus one.
	/// </summary>
	public Book[] books;

	public GameObject levelManagerGameObject;

	public GameObject bookCompletedPanel;
	public GameObject bookCompletedPanelPrefab;

	private LevelManager levelManager;

	public GameObject pageScroller;
	public GameObject pageHolder;
	public GameObject page;
	public GameObject paginationHolder;
	public GameObject paginationButton;
	/// <summary>
	/// SpawnAllPages fills indices 1 to the page count, so this array and cachedImages need at
	/// least count+1 slots; the older spawn methods start at index 0.
	/// </summary>
	public GameObject[] pagesOpened;
	public Sprite[] cachedImages;
	public int contentSize;
	public GameObject pageHolderPrefab;
	public GameObject book;
	public GameObject bookMenu;
	private CachingLoad cachingLoad;

	public int version;
	
	IEnumerator Start ()
	{	
		// Cached before the first yield, so it is set before the manifest finishes loading.
		levelManager = levelManagerGameObject.GetComponent<LevelManager>();

		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		yield return StartCoroutine(Initialize());
	}
	
	public void SpawnBook ()
	{
		// A second call while a book exists only logs. After DeleteBook's Destroy takes effect,
		// book compares equal to null and a new book can be built.
		if (book == null)
		{
			levelManager.CheckQuizCompletion();
			// Sibling index 1 places the book second among bookMenu's children, which sets its
			// draw order among them.
			book = (GameObject)Instantiate(pageHolderPrefab, bookMenu.transform.position, bookMenu.transform.rotation);
			book.name = "Book";
			book.transform.SetParent (bookMenu.transform);
			book.transform.SetSiblingIndex (1);

			// Corner anchors and zero offsets stretch the book to fill bookMenu with no margin.
			book.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
			book.GetComponent<RectTransform>().anchorMax = new Vector2(1,1);
			book.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
			book.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
			book.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
			book.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(0,0);
			book.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			book.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

			pageScroller = book;
			// Pages and the completion panel are parented under the prefab's child named Content.
			pageHolder = book.transform.FindChild("Content").gameObject;

			SpawnAllPages ();

		} else {
			print ("book detected");
		}
	}

	public void UpdateSize ()
	{
		book.GetComponent<HorizontalScrollSnap>().UpdateSize();
	}

	public void VeryOldSpawnPages ()
	{
		print ("Spawning " + books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] + " pages");
		for (int i = 0; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] ; i++)
		{
			GameObject spawnedPage = (GameObject)Instantiate(page, pageHolder.transform.position, pageHolder.transform.rotation);
			spawnedPage.name = "" + (i+1);
			spawnedPage.transform.SetParent (pageHolder.transform);

			// Course 2, level 3, page 1 gives bundle imagesl2 and asset kvpa_L2-3-p1.
			StartCoroutine(LoadImageAsync("imagesl"+levelManager.chosenCourse, "kvpa_L"+levelManager.chosenCourse+"-"+levelManager.chosenLevel+"-p"+(i+1)));

			pagesOpened[i] = spawnedPage;
		}
		SpawnPaginationButtons();
	}

	IEnumerator OldSpawnAllPages ()
	{
		print ("Spawning " + books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] + " pages");

		for (int i = 0; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] ; i++)
		{
			var request = AssetBundleManager.LoadAssetAsync("imagesl"+levelManager.chosenCourse, "kvpa_L"+levelManager.chosenCourse+"-"+levelManager.chosenLevel+"-p"+(i+1), typeof(Sprite));
			// A null request ends the coroutine, so pages made so far get no sprites and no
			// pagination buttons are made.
			if (request == null)
				yield break;
			// Each load is awaited before its page is made, so pages load one after another.
			yield return StartCoroutine(request);
			GameObject pageSpawned = (GameObject)Instantiate(page, pageHolder.transform.position, pageHolder.transform.rotation);
			pageSpawned.name = "" + (i+1);
			pageSpawned.transform.SetParent (pageHolder.transform);

			cachedImages[i] = request.GetAsset<Sprite>();
			pagesOpened[i] = pageSpawned;
		}

		//code to dispay in the correct order
		for (int i = 0; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] ; i++)
		{
			pagesOpened[i].GetComponent<Image>().sprite = cachedImages[i];
		}
		SpawnPaginationButtons();
	}

	void SpawnAllPages ()
	{
		cachingLoad = GameObject.Find("BundleManager").GetComponent<CachingLoad>();

		print ("Spawning " + books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] + " pages from book " + levelManager.chosenCourse + "-" + levelManager.chosenLevel);

		// Runs from 1 to the count inclusive: five pages give objects named 1 to 5, stored at
		// indices 1 to 5.
		for (int i = 1; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] + 1 ; i++)
		{
			GameObject pageSpawned = (GameObject)Instantiate(page, pageHolder.transform.position, pageHolder.transform.rotation);
			pageSpawned.name = "" + i;
			pageSpawned.transform.SetParent (pageHolder.transform);

			cachedImages[i] = cachingLoad.LoadImage("kvpa_L"+levelManager.chosenCourse+"-"+levelManager.chosenLevel+"-p"+i);
			pagesOpened[i] = pageSpawned;
		}

		//code to dispay in the correct order
		for (int i = 1; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] + 1  ; i++)
		{
			// Sprites are assigned in a second pass, after every page exists.
			pagesOpened[i].GetComponent<Image>().sprite = cachedImages[i];
		}

		// Made after the pages, so it becomes Content's last child and follows the final page.
		bookCompletedPanel = (GameObject)Instantiate(bookCompletedPanelPrefab, pageHolder.transform.position, pageHolder.transform.rotation);
		bookCompletedPanel.transform.SetParent (pageHolder.transform);
        
		SpawnPaginationButtons();
	}

	
	public void SpawnPaginationButtons ()
	{
		// One button per page, named Button1 onward; the completion panel gets none.
		for (int i = 0; i < books[levelManager.chosenCourse].pagesInLevel[levelManager.chosenLevel-1] ; i++)
		{
			GameObject paginationButtonSpawned = (GameObject)Instantiate(paginationButton, pageHolder.transform.position, pageHolder.transform.rotation);
			paginationButtonSpawned.name = "Button" + (i+1);
			paginationButtonSpawned.transform.SetParent (paginationHolder.transform);
		}

		// Resizes the scroll snap once its children are in place; book must already be set.
		UpdateSize ();
	}

	public void PlaySound(int pageNumber)
	{
		print (pageNumber);
	}

	public void ResetPosition ()
	{
		book.GetComponent<HorizontalScrollSnap>().InitialSetup ();
	}

	public void DeleteOpenLessons()
	{
		// Destroy takes effect at the end of the frame, so the child loops below iterate over an
		// unchanged hierarchy.
		for (int i = 0; i < pagesOpened.Length ; i++)
		{
			Destroy(pagesOpened[i]);
		}

		foreach (Transform child in paginationHolder.transform) 
		{
			Destroy(child.gameObject);
		}
		foreach (Transform child in pageHolder.transform) 
		{
			Destroy(child.gameObject);
		}
	}

	public void DeleteBook ()
	{
		// Destroying book also removes the pages and completion panel under it; paginationHolder's
		// children are destroyed explicitly.
		Destroy (book);
		foreach (Transform child in paginationHolder.transform) 
		{
			Destroy(child.gameObject);
		}
	}

	protected IEnumerator Initialize()
	{
		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		var request = AssetBundleManager.Initialize();
		// A null request means there is nothing to wait on.
		if (request != null)
			yield return StartCoroutine(request);
	}

	public IEnumerator LoadImageAsync (string bundleName, string spriteName)
	{
		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(bundleName, spriteName, typeof(Sprite));
		
		print ("Want to spawn " + bundleName + " - " + spriteName);

		// A null request ends the coroutine at once; otherwise it returns after the load
		// completes.
		if (request == null)
			yield break;

		yield return StartCoroutine(request);
	}
}
