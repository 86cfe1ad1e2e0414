namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// An item sold in the shop.
    /// </summary>
    public interface IShopItem
    {
        string Name { get; }

        double Price { get; }

        string PriceUnit { get; }

        /// <summary>
        /// Whether the item is bought or unlocked; saved by ShopConfigHelper.
        /// </summary>
        bool IsActivated { get; set; }

        string UnlockType { get; }
    }
}
