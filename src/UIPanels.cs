using UnityEngine;
using System.Linq;

public enum UIPanelType
{
    UIGemsShopPanel,
    UIPausePanel,
    UIWinPanel,
    UILosePanel,
    UIMessageBoxPanel,
    UIParsePopupPanel
}

/// <summary>
/// A panel of the game's interface; it is shown while its game object is active and draws at the
/// depth of its UIPanel.
/// </summary>
public abstract class UIPanelObject : MonoBehaviour
{
    private UIPanelObject previousPanel;

    public abstract UIPanelType PanelType { get; }

    public bool IsShown
    {
        get { return gameObject.activeSelf; }
    }

    public virtual void SetDepth(int aDepth)
    {
        GetComponent<UIPanel>().depth = aDepth;
    }

    public virtual int MaxDepth
    {
        get { return GetComponent<UIPanel>().depth; }
    }

    public void ShowAbove(UIPanelObject aTargetPanel)
    {
        Show(aTargetPanel, aTargetPanel == null ? 0 : aTargetPanel.MaxDepth + 1);
    }

    public void ShowInstead(UIPanelObject aTargetPanel, int aDepth)
    {
        if (aTargetPanel != null)
        {
            aTargetPanel.gameObject.SetActive(false);
        }
        Show(aTargetPanel, aDepth);
    }

    /// <summary>
    /// Hides this panel and shows again, at aDepth, the panel it was shown above or instead of.
    /// </summary>
    public void ShowPrevious(int aDepth)
    {
        gameObject.SetActive(false);
        if (previousPanel != null && !previousPanel.IsShown)
        {
            previousPanel.SetDepth(aDepth);
            previousPanel.gameObject.SetActive(true);
        }
    }

    private void Show(UIPanelObject aTargetPanel, int aDepth)
    {
        // Shown again above itself, it keeps the panel it returns to.
        if (aTargetPanel != this) previousPanel = aTargetPanel;
        SetDepth(aDepth);
        gameObject.SetActive(true);
    }
}

/// <summary>
/// A panel with OK and cancel; the callbacks attached last are the ones run.
/// </summary>
public abstract class UIBaseDialog : UIPanelObject
{
    private EventDelegate.Callback okCallback;
    private EventDelegate.Callback cancelCallback;

    public void Attach(EventDelegate.Callback onOkCallback, EventDelegate.Callback onCancelCallback)
    {
        okCallback = onOkCallback;
        cancelCallback = onCancelCallback;
    }

    public virtual void OnOk()
    {
        if (okCallback != null) okCallback();
    }

    public virtual void OnCancel()
    {
        if (cancelCallback != null) cancelCallback();
    }
}

/// <summary>
/// Finds the panels placed under it in the scene.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIPanelObject[] panels = new UIPanelObject[0];

    void Awake()
    {
        panels = this.GetAllComponentsInChildren<UIPanelObject>();
    }

    public static T GetPanel<T>() where T : UIPanelObject
    {
        return panels.OfType<T>().FirstOrDefault();
    }

    public static bool IsShown(UIPanelType aType)
    {
        return panels.Any(p => p.PanelType == aType && p.IsShown);
    }

    /// <summary>
    /// The shown panel drawn highest, or null when none is shown.
    /// </summary>
    public static UIPanelObject TopPanel
    {
        get { return panels.Where(p => p.IsShown).OrderBy(p => p.MaxDepth).LastOrDefault(); }
    }
}

public class UIMessageBoxPanel : UIBaseDialog
{
    public UILabel labelText;

    public override UIPanelType PanelType
    {
        get { return UIPanelType.UIMessageBoxPanel; }
    }

    public static void ShowNoMarketConnection(EventDelegate.Callback onOkCallback, EventDelegate.Callback onCancelCallback)
    {
        var panel = UIManager.GetPanel<UIMessageBoxPanel>();
        panel.labelText.text = LanguageManager.GetText("MainMenu", "NoMarketConnection");
        panel.Attach(onOkCallback, onCancelCallback);
        panel.ShowAbove(UIManager.TopPanel);
    }
}

public class UIShopItem : MonoBehaviour
{
    public UILabel labelPrice;

    public int Amount { get; set; }

    public int Price { get; set; }
}

public static class ComponentExtensions
{
    public static void SetActive(this Component aComponent, bool value)
    {
        aComponent.gameObject.SetActive(value);
    }
}
