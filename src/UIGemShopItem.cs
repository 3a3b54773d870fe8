/*
 * Drives one selectable entry in the gem shop. Setters choose the icon, the bonus badge and the
 * price label, while a static index and a static delegate, both shared across entries, keep the
 * selected entry highlighted. Start caches this entry's two sprite names and subscribes its
 * refresh. OnClick stores this entry's index as the selection and invokes every subscribed
 * refresh, so each entry repaints as selected or unselected. OnDestroy unsubscribes the entry
 * again.
 */
using UnityEngine;

public class UIGemShopItem : UIShopItem
{
    private delegate void RefreshButtonDelegate();

    /// <summary>
    /// Shared by all instances; any entry whose index equals it draws its pressed sprite.
    /// </summary>
    private static int currentIndex = 0;
    private Monetization.ItemType itemType;
    private int index = 0; // item id
    private int bonus = 0;
    private UIButton thisUIButton = null;
    private string normalSprite = string.Empty;
    private string pressedSprite = string.Empty;
    
    /// <summary>
    /// Starts as an empty delegate so invoking it needs no null check; each started entry adds its
    /// RefreshButton.
    /// </summary>
    private static RefreshButtonDelegate refreshButtonDelegate = delegate { };

    public GameObject promoObject;
    public GameObject crystalSprite;
    public GameObject heartSprite;
    public GameObject starSprite;
    public UILabel promoLable;

    public static int CurrentIndex {
        get { return currentIndex; }
        set { currentIndex = value; }
    }

    public int Index {
        set {
            // Negative ids become 0, e.g. -3 gives 0, so such an entry matches a selection of 0.
            index = Mathf.Clamp(value, 0, int.MaxValue);
        }
        get {
            return index;
        }
    }

    public Monetization.ItemType Type {
        set {
            // All three icons are hidden first so only the one for the new type shows; unlisted
            // types fall back to the crystal.
            crystalSprite.SetActive(false);
            heartSprite.SetActive(false);
            starSprite.SetActive(false);
            itemType = value;
            switch (value) {
                case Monetization.ItemType.IAP_GEM:
                    crystalSprite.SetActive(true);
                    break;
                case Monetization.ItemType.IAP_LIFE:
                    heartSprite.SetActive(true);
                    break;
                case Monetization.ItemType.IAP_STAR:
                    starSprite.SetActive(true);
                    break;
                default:
                    crystalSprite.SetActive(true);
                    break;
            }
        }
    }

    public int Bonus {
        set {
            // A bonus of 0 or less hides the badge; e.g. 20 shows it with the formatted bonus
            // text.
            bonus = Mathf.Clamp(value, 0, int.MaxValue);
            if (bonus > 0) {
                promoObject.SetActive(true);
                promoLable.text = LanguageManager.GetTextFormatted("MainMenu", "GemsShopBonusBadge", bonus);
            }
            else {
                promoObject.SetActive(false);
            }
        }
        get {
            return bonus;
        }
    }

	public string marketId = string.Empty;
	private string currency = "0.01";
	public string Currency {
		set {
			currency = value;
			labelPrice.text = value;
		}
	}

    void Start() {
        thisUIButton = GetComponent<UIButton>();
        // Type must be set before Start runs, because star entries take their pair from the hover
        // and disabled sprites.
        if (itemType != Monetization.ItemType.IAP_STAR)
        {
            normalSprite = thisUIButton.normalSprite;
            pressedSprite = thisUIButton.pressedSprite;
        }
        else if (itemType == Monetization.ItemType.IAP_STAR) {
            normalSprite = thisUIButton.hoverSprite;
            pressedSprite = thisUIButton.disabledSprite;
        }

        // Pressing no longer changes the look; only the selection decides which sprite is drawn.
        thisUIButton.pressedSprite = normalSprite;
        refreshButtonDelegate += RefreshButton;
        RefreshButton();
    }

    void RefreshButton()
    {
        if (currentIndex == index)
			thisUIButton.normalSprite = thisUIButton.hoverSprite = thisUIButton.pressedSprite = pressedSprite;
        else
			thisUIButton.normalSprite = thisUIButton.hoverSprite = thisUIButton.pressedSprite = normalSprite;
    }

    public void OnClick()
    {
        currentIndex = index;
        refreshButtonDelegate();
    }

    void OnDestroy() {
        // Without this the static delegate would keep calling into a destroyed entry on later
        // clicks.
        refreshButtonDelegate -= RefreshButton;
    }
}
