using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The packs on sale, read from Properties/Shop, and their purchase through the store.
/// </summary>
public static class Monetization
{
    public enum ItemType { IAP_NONE, IAP_GEM, IAP_LIFE, IAP_STAR }

    public class ShopItem
    {
        public ItemType type;
        public bool isActive;
        public string currency;
        public int count;
        public int cost;
        public int bonus;

        /// <summary>
        /// The pack's id in the store this build sells through; empty when it has none.
        /// </summary>
        public string CurrentMarketID { get; set; }
    }

    private class ShopList : IXmlSerializable
    {
        public int gemsStartAmount;
        public List<ShopItem> items = new List<ShopItem>();

        public void Deserialize(XmlElement anElement)
        {
            gemsStartAmount = anElement.GetIntAttributeValue("gemsStartAmount");
            if (anElement == null) return;
            foreach (XmlNode node in anElement.ChildNodes)
            {
                items.Add(new ShopItem {
                    type = (ItemType)node.GetEnumAttributeValue(typeof(ItemType), "type", ItemType.IAP_NONE),
                    isActive = node.GetBoolAttributeValue("isActive"),
                    CurrentMarketID = node.GetStringAttributeValue("marketId"),
                    currency = node.GetStringAttributeValue("currency", "0"),
                    count = node.GetIntAttributeValue("count"),
                    cost = node.GetIntAttributeValue("cost"),
                    bonus = node.GetIntAttributeValue("bonus")
                });
            }
        }
    }

    private static readonly ShopList shop = Properties.Load<ShopList>("Shop");

    /// <summary>
    /// The player's gems.
    /// </summary>
    public static int Gems;

    public static int GemsStartAmount
    {
        get { return shop.gemsStartAmount; }
    }

    public static int GemListSize
    {
        get { return shop.items.Count; }
    }

    public static ShopItem GetGemFromList(int anIndex)
    {
        return shop.items[anIndex];
    }

    public static bool HasMarketConnection
    {
        get { return Store.IsReachable; }
    }

    /// <summary>
    /// Buys the pack; only when it is paid are its gems credited and the callback run.
    /// </summary>
    public static void PurchaseShopItem(int anIndex, EventDelegate.Callback onPurchased)
    {
        ShopItem item = GetGemFromList(anIndex);
        if (Store.Purchase(item.CurrentMarketID))
        {
            Gems += item.count + item.bonus;
            onPurchased();
        }
    }
}
