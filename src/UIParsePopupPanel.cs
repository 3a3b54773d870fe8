using UnityEngine;

/// <summary>
/// Shows a remote pop-up's head and body text.
/// </summary>
public class UIParsePopupPanel : UIBaseDialog
{
    public UILabel labelHead;
    public UILabel labelBody;

    public override UIPanelType PanelType
    {
        get { return UIPanelType.UIParsePopupPanel; }
    }

    /// <summary>
    /// Shows the pop-up and marks it shown, so its next due time is saved.
    /// </summary>
    public static void ShowPopup(ParsePopUpMsg aPopup)
    {
        var panel = UIManager.GetPanel<UIParsePopupPanel>();
        panel.labelHead.text = aPopup.HeadText;
        panel.labelBody.text = aPopup.BodyText;
        panel.ShowAbove(UIManager.TopPanel);
        aPopup.WasShown();
        Debug.Log(string.Format("Pop-up shown: {0} / {1}", aPopup.HeadText, aPopup.BodyText));
    }
}
