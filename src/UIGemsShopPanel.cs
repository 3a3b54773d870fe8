/*
 * Shows the gem and star packs on sale in a scrolling grid, plus side buttons for requests, an
 * offer wall and a reward video. ShowToBuy and ShowToRefill pick the title text and run the
 * private Show through GameManager.CheckConnect. Show checks for monetization and connectivity,
 * attaches the ok and cancel callbacks, places the dialog relative to a target panel and then
 * fills the grid. AddAllObjects stores the Monetization index of the pack with the smallest count
 * in the static UIGemShopItem.CurrentIndex. OnOk passes that index to the purchase call, and
 * OnBuyGems runs once the purchase calls back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class UIGemsShopPanel : UIBaseDialog
{
    [SerializeField]
    private UILabel labelTitle;

    [SerializeField]
    private UIButton facebookButton;

    [SerializeField]
    private UIButton fyberOfferWallButton;

    [SerializeField]
    private UIButton fyberWatchVideoButton;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private GameObject cellObject;

    [SerializeField]
    private GameObject offerWallCrystalSpr;

    [SerializeField]
    private GameObject watchVideoCrystalSpr;

    [SerializeField]
    private GameObject faceBookCrystalSpr;

    List<UIGemShopItem> cellList = new List<UIGemShopItem>();

    [SerializeField]
    private UIPanel scrollViewPanel;

    /// <summary>
    /// Falls back to the UIPanel on the scroll view's GameObject when the serialized reference is
    /// empty, and caches it in the field for later reads by SetDepth and MaxDepth.
    /// </summary>
    UIPanel ScrollViewPanel
    {
        get
        {
            if (scrollViewPanel == null)
            {
                scrollViewPanel = scrollView.gameObject.GetComponent<UIPanel>();
            }

            return scrollViewPanel;
        }
    }
    public override UIPanelType PanelType
    {
        get
        {
            return UIPanelType.UIGemsShopPanel;
        }
    }

    public static void ShowToBuy(UIPanelObject aTargetPanel = null, bool insteadTargetPanel = false, EventDelegate.Callback onOkCallback = null, EventDelegate.Callback onCancelCallback = null)
    {
		// Every path into Show goes through this connection check, so the dialog opens only once
		// CheckConnect runs the callback.
		GameManager.Instance.CheckConnect(() =>
			Show(aTargetPanel, insteadTargetPanel, onOkCallback, onCancelCallback,
			LanguageManager.GetText("MainMenu", "NoDiamonds"),
			LanguageManager.GetTextFormatted("MainMenu", "LostDiamonds", Monetization.GemsStartAmount, 1))
		);
    }

    /// <summary>
    /// With Build.HasRequests the text mentions asking friends. Otherwise, while paused or while
    /// the pause, win or lose panel is up, it uses ShowToBuy's text. In all other cases it uses the
    /// plain refill text.
    /// </summary>
    public static void ShowToRefill(UIPanelObject aTargetPanel = null, bool insteadTargetPanel = false, EventDelegate.Callback onOkCallback = null, EventDelegate.Callback onCancelCallback = null)
    {
        if (Build.HasRequests)
        {
			GameManager.Instance.CheckConnect(() =>
				Show(aTargetPanel, insteadTargetPanel, onOkCallback, onCancelCallback,
                    LanguageManager.GetText("MainMenu", "NoDiamonds"),
                    LanguageManager.GetTextFormatted("MainMenu", "RefillDiamondsOrAskFriends", 1))
			);
        }
        else
        {
            if (GameManager.CurrentGameState == GameState.PauseGame
                || UIManager.IsShown(UIPanelType.UIPausePanel)
                || UIManager.IsShown(UIPanelType.UIWinPanel)
                || UIManager.IsShown(UIPanelType.UILosePanel))
            {
                ShowToBuy(aTargetPanel, insteadTargetPanel, onOkCallback, onCancelCallback);
            }
            else
            {
				GameManager.Instance.CheckConnect(() =>
                                Show(aTargetPanel, insteadTargetPanel, onOkCallback, onCancelCallback,
				    LanguageManager.GetText("MainMenu", "NoDiamonds"),
					LanguageManager.GetTextFormatted("MainMenu", "RefillDiamonds", Monetization.GemsStartAmount, 1))
                );
            }
        }
    }

    private static void Show(UIPanelObject aTargetPanel, bool insteadTargetPanel, EventDelegate.Callback onOkCallback, EventDelegate.Callback onCancelCallback, string aTitle, string aDescription)
    {
        // With monetization off the call is a silent no-op, so neither the message box nor the
        // shop appears.
        if(!Build.IsMonetizationOn)
        {
            return;
        }

		if (!Monetization.HasMarketConnection || !GameManager.HasInternetConnection)
        {
            UIMessageBoxPanel.ShowNoMarketConnection(null, null);
            return;
        }

        if (aTargetPanel == null)
        {
            // A null target defaults to the current top panel, which the shop then covers or
            // replaces.
            aTargetPanel = UIManager.TopPanel;
        }

        var panel = UIManager.GetPanel<UIGemsShopPanel>();
        // Returning while already shown stops a second call from attaching its callbacks again or
        // repositioning the open dialog.
        if (panel == null || panel.IsShown)
        {
            return;
        }

        panel.labelTitle.text = aTitle;
        
        panel.Attach(onOkCallback, onCancelCallback);
        panel.facebookButton.SetActive(Build.HasRequests);

        if (insteadTargetPanel)
        {
            panel.ShowInstead(aTargetPanel, 0);
        }
        else
        {
            panel.ShowAbove(aTargetPanel);
        }

        // Runs after the dialog is placed, and builds cells only on the first show of this panel
        // instance.
        panel.AddAllObjects();

        Debug.Log("Showing UIGemsShopPanel");
    }

    public override void SetDepth(int aDepth)
    {
        base.SetDepth(aDepth);
        // The scroll view's panel sits one step above the dialog and MaxDepth one above that; for
        // example, SetDepth(10) gives the scroll panel 11 and MaxDepth 12.
        this.ScrollViewPanel.depth = 1 + aDepth;
    }
    public override int MaxDepth
    {
        get
        {
            return this.ScrollViewPanel.depth + 1;
        }
    }

    void AddObject(int index, string marketId, int amount = 0, int price = 0, string currency = "0", int bonus = 0, Monetization.ItemType type = Monetization.ItemType.IAP_NONE)
    {
        UIGemShopItem item = null;

        // Clones the template cell for each pack; the template itself stays as it is.
        GameObject newObject = Instantiate(cellObject, Vector3.zero, Quaternion.identity) as GameObject;
        newObject.transform.parent = grid.transform;
        newObject.SetActive(true);

        item = newObject.GetComponent<UIGemShopItem>();
        cellList.Add(item);

        if (item != null)
        {
            item.Amount = amount;
            item.Price = price;
            item.Bonus = bonus;
            item.Currency = ConstantManager.SetPriceSymbol(currency);
            item.Index = index;
            item.marketId = marketId;
            item.Type = type;

            // Zero-padding keeps name order equal to numeric order: 500 becomes 00000500 and sorts
            // before 1200, which becomes 00001200.
            newObject.name = amount.ToString("D8");
        }

        // Assigning transform.parent keeps the world scale, so the template's local scale is
        // copied back to match it.
        newObject.transform.localScale = cellObject.transform.localScale;
    }

    void UpdateShopObjects(int index, int amount = 0, int price = 0, string currency = "0", int bonus = 0)
    {
        // The index here addresses cellList, yet it is also written into Index below, which
        // AddObject fills from the Monetization list; the two differ once a pack is skipped.
        cellList[index].Amount = amount;
        cellList[index].Price = price;
        cellList[index].Bonus = bonus;
        cellList[index].Currency = ConstantManager.SetPriceSymbol(currency);
        cellList[index].Index = index;

        cellList[index].gameObject.name = amount.ToString();


    }

    void AddAllObjects()
    {
        // Cells persist between shows, so later shows only reposition the existing grid.
        if (cellList.Count <= 0)
        {
            // Starting at Int32.MaxValue means the first qualifying pack always becomes the
            // cheapest candidate.
            int minGemCount = Int32.MaxValue;

            for (int i = 0; i < Monetization.GemListSize; i++)
            {                
                if ((Monetization.GetGemFromList(i).type == Monetization.ItemType.IAP_GEM || Monetization.GetGemFromList(i).type == Monetization.ItemType.IAP_STAR))
                {
                    // Skips inactive packs, packs with an empty market id, and packs whose
                    // currency string is exactly "0.01$".
                    if (Monetization.GetGemFromList(i).isActive && Monetization.GetGemFromList(i).CurrentMarketID != String.Empty && Monetization.GetGemFromList(i).currency != "0.01$")
                    {
                        Monetization.ShopItem shopItem = Monetization.GetGemFromList(i);
                        AddObject(i, shopItem.CurrentMarketID, shopItem.count, shopItem.cost, shopItem.currency, shopItem.bonus, shopItem.type);

                        // Strict comparison keeps the earliest pack on ties; for example, counts
                        // 100, 50 and 50 at indices 0, 2 and 3 leave CurrentIndex at 2.
                        if (minGemCount > shopItem.count)
                        {
                            minGemCount = shopItem.count;
                            UIGemShopItem.CurrentIndex = i;
                        }
                    }
                }
            }
        }

        grid.Reposition();
        scrollView.ResetPosition();
    }

    public override void OnCancel()
    {
        // Returns to the previous panel before the base cancel handling runs.
        ShowPrevious(0);

        base.OnCancel();
    }

    public override void OnOk()
    {
        // Buying needs at least one cell. The index passed is the Monetization list index stored
        // earlier, not a position in cellList.
        if (cellList.Count > 0)
        {
            Monetization.PurchaseShopItem(UIGemShopItem.CurrentIndex, OnBuyGems);
        }
    }

    public void OnFacebook()
    {
        MonoSingleton<FBManager>.Instance.AskForDiamond();
    }

    public void OnFyberOfferWall()
    {
        MonoSingleton<SponsorPayManager>.Instance.LaunchOfferWall();
    }

    public void OnFyberWatchVideo()
    {
        // Clearing the flag before playing lets the next Update disable the button and hide its
        // crystal sprite.
        MonoSingleton<SponsorPayManager>.Instance.IsRewardVideoAvailable = false;
        MonoSingleton<SponsorPayManager>.Instance.PlayRewardedVideo();
    }

    void OnBuyGems()
    {
        // Runs as the purchase callback, so the previous panel returns before the base ok handling
        // fires the attached ok callback.
        ShowPrevious(0);
        base.OnOk();
    }

    void Update()
    {
        // Polled every frame, so the button and sprite follow the reward video availability flag
        // whenever it changes.
        watchVideoCrystalSpr.SetActive(MonoSingleton<SponsorPayManager>.Instance.IsRewardVideoAvailable);
        fyberWatchVideoButton.isEnabled = MonoSingleton<SponsorPayManager>.Instance.IsRewardVideoAvailable;
    }
}
