/*
 * A lazily made singleton shop keeps two items: a free default item, which is selected at start,
 * and the no-ads product, whose activation lives in the shop's IsNoAds flag rather than in the
 * item. Init clears IsNoAds, applies the saved states matched by item Name, and registers a static
 * purchase callback with the billing SDK. NoAds asks the SDK to buy by product ID, and the answer
 * comes back through PurchaseCallBack into OnPurchaseReturned, which saves and raises the events.
 * The callback is in place only after Init has run.
 */
using System;
using System.Collections.Generic;
using TallaFen.Tools.IAP;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// The shop: its items, the no-ads purchase through the billing SDK, and the saved state.
    /// </summary>
    public class Shop
    {
        /// <summary>
        /// The no-ads product, activated while ads are removed.
        /// </summary>
        private class NoAdsItem : TridShopItem
        {
            protected override bool OnGetIsActivated()
            {
                // This goes through the singleton, not the enclosing instance; the constructor is
                // private, so Inst is the only Shop.
                return Inst.IsNoAds;
            }

            protected override void OnSetIsActivated(bool pIsActivated)
            {
                Inst.IsNoAds = pIsActivated;
            }
        }

        private static Shop _inst;

        private readonly List<TridShopItem> mItems = new List<TridShopItem>();

        public event Action<string, bool> purchaseReturned;

        public event Action<bool> noAdsReturned;

        public static Shop Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Shop();
                }
                return _inst;
            }
        }

        private Shop()
        {
            // Order matters: NoadsID reads mItems[1], and SelectedItem starts on mItems[0], the
            // default item.
            mItems.Add(new DefaultTridShopItem { ID = string.Empty, Name = "Default", Price = 0, PriceUnit = "USD", UnlockType = "Default" });
            mItems.Add(new NoAdsItem { ID = Consts.APP_PACKAGE + ".noads", Name = "NoAds", Price = 0.99, PriceUnit = "USD", UnlockType = "Purchase" });
            SelectedItem = mItems[0];
        }

        public string NoadsID
        {
            get { return mItems[1].ID; }
        }

        public bool IsNoAds { get; set; }

        public IShopItem SelectedItem { get; set; }

        /// <summary>
        /// Reads the saved state (ads, selected item, each item's state) and registers with the
        /// billing SDK.
        /// </summary>
        public void Init()
        {
            // IsNoAds is cleared first so that, with no saved "NoAds" entry, ads stay on; a saved
            // entry then sets IsNoAds through NoAdsItem's setter.
            IsNoAds = false;
            Dictionary<string, bool> states = ShopConfigHelper.LoadConfig();
            foreach (TridShopItem item in mItems)
            {
                bool isActivated;
                // Saved states are keyed by item Name, not by product ID.
                if (states.TryGetValue(item.Name, out isActivated))
                {
                    item.IsActivated = isActivated;
                }
            }
            IxlatorIAPSDK.setPurchaseCallBack(new delpurchaseCallBack(PurchaseCallBack));
        }

        public IShopItem GetItem(string pName)
        {
            return mItems.Find(item => item.Name == pName);
        }

        public IShopItem GetItemByID(string pID)
        {
            return mItems.Find(item => item.ID == pID);
        }

        public void NoAds()
        {
            IxlatorIAPSDK.purchaseProduct(NoadsID);
        }

        [AOT.MonoPInvokeCallback(typeof(delpurchaseCallBack))]
        private static void PurchaseCallBack(string pProductID, bool pSuccess)
        {
            Inst.OnPurchaseReturned(pProductID, pSuccess);
        }

        /// <summary>
        /// Every purchase or restore answer is raised; a paid no-ads answer is saved first.
        /// </summary>
        private void OnPurchaseReturned(string pProductID, bool pSuccess)
        {
            // A failure, or a success for another product, skips the save and noAdsReturned but
            // still raises purchaseReturned; on a no-ads success the whole item list is saved.
            if (pSuccess && pProductID == NoadsID)
            {
                IsNoAds = true;
                ShopConfigHelper.SaveConfig(mItems);
                if (noAdsReturned != null)
                {
                    noAdsReturned(true);
                }
            }
            if (purchaseReturned != null)
            {
                purchaseReturned(pProductID, pSuccess);
            }
        }
    }
}
