/*
 * Tests for UIGemsShopPanel through its static ShowToBuy and ShowToRefill entry points, with
 * build, store, network and game-state switches changed per test. Dispose resets those switches
 * after each test so a change does not carry into the next one. Private panel fields are read by
 * reflection, and the visible pack cells are read in screen order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : System.IDisposable
{
	readonly Scene scene = new Scene();
	readonly List<string> callbacks = new List<string>();

	public void Dispose()
	{
		Build.HasRequests = Build.IsMonetizationOn = Store.IsReachable = true;
		// By default checkout fails for every market ID, so gems are credited only in a test that
		// replaces this delegate.
		Store.Checkout = aMarketId => false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameManager.CurrentGameState = GameState.Game;
	}

	T Field<T>(string aName)
	{
		return (T)typeof(UIGemsShopPanel).GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.shop);
	}

	UIGemShopItem[] Cells()
	{
		// Only active cells are kept, sorted top to bottom by local y, so index 0 is the first row
		// on screen.
		return scene.shop.GetAllComponentsInChildren<UIGemShopItem>().Where(c => c.gameObject.activeSelf).OrderByDescending(c => c.transform.localPosition.y).ToArray();
	}

	static bool Selected(UIGemShopItem aCell)
	{
		// A selected cell is marked only by a normal sprite name that ends in "selected".
		return aCell.GetComponent<UIButton>().normalSprite.EndsWith("selected");
	}

	void Buy(UIPanelObject aTargetPanel = null, bool insteadTargetPanel = false)
	{
		UIGemsShopPanel.ShowToBuy(aTargetPanel, insteadTargetPanel, () => callbacks.Add("ok"), () => callbacks.Add("cancel"));
		// A tenth of a second of frames lets the panel finish opening before any assertion.
		Frames.Run(0.1f);
	}

	[Fact]
	public void BuyListsTheSalablePacksPreselectsTheSmallestAndCancelRunsTheCallback()
	{
		int gems = Monetization.Gems;
		Buy();
		Assert.True(scene.shop.IsShown);
		Assert.Equal("Not enough gems", Field<UILabel>("labelTitle").text);
		UIGemShopItem[] cells = Cells();
		Assert.Equal(new[] { 50, 100, 500 }, cells.Select(c => c.Amount));
		Assert.Equal(new[] { "$1.99", "$0.99", "$3.99" }, cells.Select(c => c.labelPrice.text));
		// The 50-gem pack, the first row, is preselected. Clicking the third row moves the
		// selection there.
		Assert.Equal(new[] { true, false, false }, cells.Select(Selected));
		cells[2].OnClick();
		Assert.Equal(new[] { false, false, true }, cells.Select(Selected));
		// Checkout fails here, so OK leaves both the gems and the open shop unchanged.
		scene.shop.OnOk();
		Assert.Equal(gems, Monetization.Gems);
		Assert.True(scene.shop.IsShown);
		scene.shop.OnCancel();
		Assert.False(scene.shop.IsShown);
		Assert.Equal(new[] { "cancel" }, callbacks);
	}

	[Fact]
	public void RefillOffersFacebookOnlyWithRequests()
	{
		UIGemsShopPanel.ShowToRefill();
		Assert.True(Field<UIButton>("facebookButton").gameObject.activeSelf);
		scene.shop.OnCancel();
		Build.HasRequests = false;
		// With requests off, refill still opens while paused, but the Facebook button is hidden.
		GameManager.CurrentGameState = GameState.PauseGame;
		UIGemsShopPanel.ShowToRefill();
		Assert.True(scene.shop.IsShown);
		Assert.False(Field<UIButton>("facebookButton").gameObject.activeSelf);
	}

	[Fact]
	public void WithoutInternetOrStoreTheMessageShowsInsteadAndWithoutMonetizationNothing()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		UIGemsShopPanel.ShowToRefill();
		// With no internet, the message box becomes the top panel instead of the shop.
		Assert.Same(scene.messageBox, UIManager.TopPanel);
		scene.messageBox.ShowPrevious(0);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Store.IsReachable = false;
		Buy();
		Assert.Same(scene.messageBox, UIManager.TopPanel);
		Assert.StartsWith("No connection to the store", scene.messageBox.labelText.text);
		Assert.False(scene.shop.IsShown);
		scene.messageBox.ShowPrevious(0);
		Build.IsMonetizationOn = false;
		Buy();
		// With monetization off, nothing opens at all, so there is no top panel.
		Assert.Null(UIManager.TopPanel);
	}

	[Fact]
	public void AnOpenShopKeepsItsFirstCallbacks()
	{
		Buy();
		// The shop is already open, so these new callbacks are ignored and only the first cancel
		// runs.
		UIGemsShopPanel.ShowToBuy(null, false, null, () => callbacks.Add("second cancel"));
		scene.shop.OnCancel();
		Assert.Equal(new[] { "cancel" }, callbacks);
	}

	[Fact]
	public void APaidPackCreditsItsGemsAndBonusThenReturnsToThePreviousPanel()
	{
		// Only "stars_50" succeeds. The 55 gems credited below are the 50-gem pack plus a bonus of
		// 5.
		Store.Checkout = aMarketId => aMarketId == "stars_50";
		scene.popupPanel.ShowAbove(null);
		int gems = Monetization.Gems;
		// With insteadTargetPanel true, the popup panel hides while the shop is open and returns
		// after a successful purchase.
		Buy(scene.popupPanel, true);
		Assert.False(scene.popupPanel.IsShown);
		scene.shop.OnOk();
		Assert.Equal(gems + 55, Monetization.Gems);
		Assert.Equal(new[] { "ok" }, callbacks);
		Assert.False(scene.shop.IsShown);
		Assert.True(scene.popupPanel.IsShown);
	}

	[Fact]
	public void AboveAPanelTheScrollViewDrawsOverTheShopAndWatchingTheVideoDisablesItsButton()
	{
		MonoSingleton<SponsorPayManager>.Instance.IsRewardVideoAvailable = true;
		scene.popupPanel.ShowAbove(null);
		// With the popup at depth 3, the shop takes depth 4 and its scroll view depth 5, so the
		// list draws above the shop.
		scene.popupPanel.SetDepth(3);
		Buy();
		Assert.Equal(4, scene.shop.GetComponent<UIPanel>().depth);
		Assert.Equal(5, Field<UIScrollView>("scrollView").GetComponent<UIPanel>().depth);
		Assert.True(Field<UIButton>("fyberWatchVideoButton").isEnabled);
		scene.shop.OnFyberWatchVideo();
		// Frames must run after the watch call before the video button turns disabled.
		Frames.Run(0.1f);
		Assert.False(Field<UIButton>("fyberWatchVideoButton").isEnabled);
	}
}
