using TallaFen.Tools.Shop;

/// <summary>
/// A shop item whose activation state is kept by the subclass.
/// </summary>
public abstract class TridShopItem : IShopItem
{
    /// <summary>
    /// The store's product ID; Shop.GetItemByID looks items up by it.
    /// </summary>
    public string ID { get; set; }

    public string Name { get; set; }

    public double Price { get; set; }

    public string PriceUnit { get; set; }

    public string UnlockType { get; set; }

    public bool IsActivated
    {
        get { return OnGetIsActivated(); }
        set { OnSetIsActivated(value); }
    }

    protected abstract bool OnGetIsActivated();

    protected abstract void OnSetIsActivated(bool pIsActivated);
}
