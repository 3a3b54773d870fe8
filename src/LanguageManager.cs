using System.Xml;
using UnityEngine;

/// <summary>
/// Texts by section and key from the language file Languages/English under Resources.
/// </summary>
public static class LanguageManager
{
    private static XmlDocument texts;

    /// <summary>
    /// The key itself when the text is missing.
    /// </summary>
    public static string GetText(string aSection, string aKey)
    {
        if (texts == null)
        {
            texts = new XmlDocument();
            texts.XmlResolver = null;
            texts.LoadXml(Resources.Load<TextAsset>("Languages/English").text);
        }
        XmlElement section = texts.DocumentElement[aSection];
        XmlElement text = section == null ? null : section[aKey];
        return text == null ? aKey : text.InnerText;
    }

    public static string GetTextFormatted(string aSection, string aKey, params object[] args)
    {
        return string.Format(GetText(aSection, aKey), args);
    }
}

public static class ConstantManager
{
    /// <summary>
    /// Shows the currency symbol in front of the price: "0.99$" becomes "$0.99".
    /// </summary>
    public static string SetPriceSymbol(string aCurrency)
    {
        if (string.IsNullOrEmpty(aCurrency) || char.IsDigit(aCurrency[aCurrency.Length - 1]))
        {
            return aCurrency;
        }
        return aCurrency[aCurrency.Length - 1] + aCurrency.Substring(0, aCurrency.Length - 1);
    }
}
