using System.Collections.Generic;

/// <summary>
/// Sale prices of the in-app items, as the news data gives them.
/// </summary>
public static class SaleManager
{
    class ItemPrice
    {
        public int discount;
        public int price;
        public bool showInMM;
    }

    static int m_iapsVersion = 0;
    static Dictionary<string, ItemPrice> m_prices = new Dictionary<string, ItemPrice>();

    /// <summary>
    /// Starts with no sale; prices arrive with the news data.
    /// </summary>
    public static void Init()
    {
        m_iapsVersion = 0;
        m_prices.Clear();
    }

    /// <summary>
    /// The version of the in-app item list the news data gave (0 before).
    /// </summary>
    internal static int iapsVersion { get { return m_iapsVersion; } }

    public static void SetIapsVersion(int version)
    {
        m_iapsVersion = version;
    }

    /// <summary>
    /// Replaces the item's price; showInMM: the sale is shown in the main menu.
    /// </summary>
    public static void SetItemPrice(string id, int discount, int price, bool showInMM)
    {
        ItemPrice p = new ItemPrice();
        p.discount = discount;
        p.price = price;
        p.showInMM = showInMM;
        m_prices[id] = p;
    }

    /// <summary>
    /// False when the news data gave no price for the item.
    /// </summary>
    internal static bool GetItemPrice(string id, out int discount, out int price, out bool showInMM)
    {
        ItemPrice p;
        bool found = m_prices.TryGetValue(id, out p);
        discount = found ? p.discount : 0;
        price = found ? p.price : 0;
        showInMM = found && p.showInMM;
        return found;
    }
}
