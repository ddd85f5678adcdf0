/*
 * Walks the course and purchase menus of the main scene. A course is picked in the course menu
 * before the store opens, and the purchase menu then acts on it. Buying only logs a declined
 * payment, so unlocks are tested by calling ProcessPurchase directly.
 */
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using beffio.OneMinuteGUI;

public class PurchaseTests
{
	static void GoToMenu(string menu)
	{
		// FindChild finds the menu under Canvas even while inactive; running until idle lets the
		// menu switch finish.
		Game.Find<MenuManager>("MenuManager").GoToMenu(GameObject.Find("Canvas").transform.FindChild(menu).gameObject);
		PlayerLoop.RunUntilIdle();
	}

	static Purchaser OpenStore(int course)
	{
		Game.Start();
		GoToMenu("CourseMenu");
		Game.Find<PurchasesManager>("CourseMenu").PurchaseCourse(course);
		GoToMenu("PurchaseMenu");
		return Game.Find<Purchaser>("PurchaseMenu");
	}

	[Fact]
	public void CourseMenuShowsCompletedCoursesAndTheCoursePicked()
	{
		Game.Start();
		// Set after Start has cleared PlayerPrefs but before the menu opens, so the menu must show
		// course 2 as completed.
		PlayerPrefs.SetInt("completedCourse2", 1);
		GoToMenu("CourseMenu");
		var courses = Game.Find<PurchasesManager>("CourseMenu");
		Assert.Equal("unlocked", courses.courses[0].GetComponent<Image>().sprite.name);
		Assert.Equal("completed", courses.courses[1].GetComponent<Image>().sprite.name);
		courses.PurchaseCourse(12);
		PlayerLoop.Frame();
		// The label is expected to carry the course number on its second line.
		Assert.Equal("Unlock\nLevel 12", courses.unlockLevelText.text);
		courses.UnlockAll();
		Assert.Equal(1, PlayerPrefs.GetInt("purchasedCourse11"));
		courses.LockAll();
		Assert.Equal(0, PlayerPrefs.GetInt("purchasedCourse11"));
	}

	[Fact]
	public void PurchasesAreAnsweredUnpaid()
	{
		Purchaser store = OpenStore(12);
		Assert.False(store.restoreButton.activeSelf);
		store.BuyOneLevel();
		store.BuyAllLevels();
		store.BuySubscription();
		// Each product must be logged as started and then as declined with PaymentDeclined, and
		// course 12 must stay locked.
		foreach (string product in new[] { Purchaser.productUnlockLevel[12], Purchaser.productUnlockAll, Purchaser.productMonthlySub })
		{
			Assert.Contains("Purchasing: '" + product + "'", Game.log.ToString());
			Assert.Contains("Failed to purchase: '" + product + "', Error: PaymentDeclined", Game.log.ToString());
		}
		Assert.Equal(0, PlayerPrefs.GetInt("purchasedCourse12"));
		store.RestorePurchases();
		Assert.Equal("Restore failed: not supported on this platform (LinuxPlayer)", store.alertText.text);
		Assert.Equal(12, PlayerPrefs.GetInt("courseInterested"));
	}

	[Fact]
	public void PurchaseWithNoCoursePickedFails()
	{
		// With course 0 picked there is no product to buy, so the alert must report a failure.
		OpenStore(0).BuyOneLevel();
		Assert.Contains("failed: it is not available for purchase", Game.Find<Purchaser>("PurchaseMenu").alertText.text);
	}

	[Fact]
	public void BoughtLevelUnlocksThatCourseOnly()
	{
		Purchaser store = OpenStore(12);
		// A granted level purchase returns Complete and unlocks course 12 alone; buying all levels
		// afterwards must still start a purchase.
		Assert.Equal(PurchaseProcessingResult.Complete, store.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.productUnlockLevel[12]))));
		Assert.Equal(1, PlayerPrefs.GetInt("purchasedCourse12"));
		Assert.Equal(0, PlayerPrefs.GetInt("purchasedCourse11"));
		store.BuyAllLevels();
		Assert.Contains("Purchasing: '" + Purchaser.productUnlockAll + "'", Game.log.ToString());
	}

	[Theory]
	[InlineData(true, "purchasedAllLevels")]
	[InlineData(false, "purchasedSubscription")]
	public void BoughtAllLevelsOrSubscriptionUnlocksEveryCourse(bool allLevels, string saved)
	{
		Purchaser store = OpenStore(3);
		// Either product is saved under its own key and also opens course 12, though the store was
		// opened for course 3.
		store.ProcessPurchase(new PurchaseEventArgs(new Product(allLevels ? Purchaser.productUnlockAll : Purchaser.productMonthlySub)));
		Assert.Equal(1, PlayerPrefs.GetInt(saved));
		Assert.Equal(1, PlayerPrefs.GetInt("purchasedCourse12"));
		if (allLevels)
			store.BuyAllLevels();
		else
			store.BuySubscription();
		// Once everything is unlocked, each buy action answers with the alert instead of a
		// purchase.
		Assert.Equal("You already have access to all the levels!", store.alertText.text);
		store.BuyOneLevel();
		Assert.Equal("You already have access to all the levels!", store.alertText.text);
	}
}
