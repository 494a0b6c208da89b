using dr;
using dr.ex;
using dr.stat;

/// <summary>
/// Statistics events sent by the menus, the account and the store.
/// </summary>
public static class DR_STAT
{
    /// <summary>
    /// Sends "menu_" + screen, with no properties, to every statistics system.
    /// </summary>
    public static void OnMenuEnter(string screen)
    {
        StatSystem.SendEvent("menu_" + screen, new EventPropertyCollection());
    }

    /// <summary>
    /// Sends "missionComplete" with the completed mission's rank as "missionNumber".
    /// </summary>
    public static void OnMissionComplete(int missionNumber)
    {
        EventPropertyCollection properties = new EventPropertyCollection();
        properties.properties.Add("missionNumber", new EventProperty(missionNumber));
        StatSystem.SendEvent("missionComplete", properties);
    }

    /// <summary>
    /// Sends "specialOfferBought" for a special offer's product, else "productPurchased", with the product's "id" and
    /// as "revenue" its price in cents from the sale data (0 when the news data gave none).
    /// </summary>
    public static void OnProductPurchased(string productID)
    {
        int discount, price;
        bool showInMM;
        SaleManager.GetItemPrice(productID, out discount, out price, out showInMM);
        ShopItemBase[] items = App.globalParams._ShopItems;
        bool offer = items != null && System.Array.Exists(items, i => i is SpecialOfferShopItem && i.inApp_productID == productID);

        EventPropertyCollection properties = new EventPropertyCollection();
        properties.properties.Add("id", new EventProperty(productID));
        properties.properties.Add("revenue", new EventProperty(price));
        StatSystem.SendEvent(offer ? "specialOfferBought" : "productPurchased", properties);
    }
}
