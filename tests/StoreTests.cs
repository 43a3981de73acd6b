// Issue 14: the store and the billing stand-in: unpaid by default; success and refund only as a test sets them.
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	private static string PurchaseMessage(string iState, string iProductID)
	{
		return string.Format(GameStrings.GetString("Products_PurchaseMessage_" + iState), Products.GetProduct(iProductID).Name);
	}

	private static void AssertNotice(string iProductButton, string iKey)
	{
		Press(iProductButton);
		Assert.Equal(GameStrings.GetString(iKey), Text("Message"));
		Press("OK");
	}

	[Fact]
	public void APurchaseAsksThenEndsUnpaid()
	{
		BootToTitle();
		Press("Store");
		Assert.True(IsOpen("Menu_Store"));
		Press("Product_gem_010");
		Assert.Equal(GameStrings.GetString("Shop_PurchaseQuestion", Products.GetProduct("gem_010").Name), Text("Message"));
		Press("Yes");
		Assert.True(IsOpen("Dialog_Purchase"));
		Assert.Equal(PurchaseMessage("Cancelled", "gem_010"), Text("Message"));
		Press("OK");
		Assert.Equal(0, Gem.GetCount());
		Press("Back");
		Assert.False(IsOpen("Menu_Store"));
		AssertNoExceptions();
	}

	// Each check in turn: ads already removed, gems past 999, a purchase under way, the store not usable.
	[Fact]
	public void AProductShowsANoticeWhenItCannotBeBought()
	{
		BootToTitle();
		Press("Store");
		Game.SetReleaseAd(true);
		AssertNotice("Product_release_ad", "Shop_AlreadyPurchased");
		Gem.AddCount(990);
		AssertNotice("Product_gem_010", "Shop_TooManyPocket");
		Assert.True(Products.RequestPurchase("gem_050"));
		Assert.True(UIManager.Press("Product_gem_010"));
		Assert.Equal(GameStrings.GetString("Shop_PurchaseProcess"), Text("Message"));
		// the purchase ends (cancelled) with the notice still open: both dialogs close with OK
		EngineHost.Run(1f);
		Assert.True(IsOpen("Dialog_Purchase"));
		Press("OK");
		Press("OK");
		Assert.False(IsOpen("Dialog_Purchase"));
		EL_PurchaseManager.SetEnable(false);
		AssertNotice("Product_gem_010", "Shop_PurchaseLimited");
		Assert.False(IsOpen("Dialog_Common"));
		AssertNoExceptions();
	}

	[Fact]
	public void ASuccessfulGemPurchaseAddsTheGemsAndSaves()
	{
		BootToTitle();
		EL_PurchaseManager.SetTestOutcome(EL_PurchaseManager.Outcome.SUCCEEDED);
		Press("Store");
		Press("Product_gem_050");
		Press("Yes");
		Assert.Equal(PurchaseMessage("Succeeded", "gem_050"), Text("Message"));
		Assert.Equal(50, Gem.GetCount());
		Assert.Equal(50, PlayerPrefs.GetInt("GemCount", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("Products_PurchaseCount", -1));
		AssertNoExceptions();
	}

	// The refund comes while the purchase's dialog is open: it waits, saved, and is applied on the next start.
	[Fact]
	public void AnAdRemovalHidesTheBannerAndASavedRefundBringsItBackOnTheNextStart()
	{
		BootToTitle();
		Assert.True(AndroidJNI.BannerShown);
		EL_PurchaseManager.SetTestOutcome(EL_PurchaseManager.Outcome.SUCCEEDED);
		Press("Store");
		Press("Product_release_ad");
		Press("Yes");
		Assert.True(Game.IsReleaseAd());
		Assert.False(AndroidJNI.BannerShown);
		EL_PurchaseManager.Refund("release_ad");
		EngineHost.Run(1f);
		Assert.True(Game.IsReleaseAd());
		Assert.Equal(1, PlayerPrefs.GetInt("Products_PurchaseCount", -1));

		Restart(9f);
		Assert.False(Game.IsReleaseAd());
		Assert.True(AndroidJNI.BannerShown);
		Assert.Equal(PurchaseMessage("Refunded", "release_ad"), Text("Message"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsReleaseAd", -1));
		AssertNoExceptions();
	}
}
