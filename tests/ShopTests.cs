/*
 * Checks the shop's answers to the purchase SDK. Handlers added after Init record each purchase
 * and no-ads answer in the order they fire. PaidProducts decides whether a purchase or restore
 * succeeds, and a paid no-ads must survive a fresh Init.
 */
using System.Collections.Generic;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;
using Xunit;

public class ShopTests : GameTest
{
    private readonly List<string> mAnswers = new List<string>();

    public ShopTests()
    {
        Shop.Inst.Init();
        Shop.Inst.purchaseReturned += (id, success) => mAnswers.Add(id + " " + success);
        Shop.Inst.noAdsReturned += paid => mAnswers.Add("noAds " + paid);
    }

    [Fact]
    public void UnpaidNoAdsChangesNothing()
    {
        Shop.Inst.NoAds();
        IxlatorIAPSDK.restorePurchase();
        // Unpaid: one failed purchase answer, none from restore, and the no-ads item stays
        // inactive.
        Assert.Equal(new[] { Shop.Inst.NoadsID + " False" }, mAnswers);
        Assert.False(Shop.Inst.IsNoAds);
        Assert.False(Shop.Inst.GetItemByID(Shop.Inst.NoadsID).IsActivated);
    }

    [Fact]
    public void PaidNoAdsIsSavedForTheNextInit()
    {
        IxlatorIAPSDK.PaidProducts.Add(Shop.Inst.NoadsID);
        Shop.Inst.NoAds();
        // Paid: the no-ads answer comes before the purchase answer for the same product.
        Assert.Equal(new[] { "noAds True", Shop.Inst.NoadsID + " True" }, mAnswers);
        Shop.Inst.IsNoAds = false;
        Shop.Inst.Init();
        Assert.True(Shop.Inst.IsNoAds);
    }

    [Fact]
    public void PaidRestoreIsSavedForTheNextInit()
    {
        IxlatorIAPSDK.PaidProducts.Add(Shop.Inst.NoadsID);
        // A restore alone, with the product paid, raises the no-ads answer and saves it for the
        // next Init.
        IxlatorIAPSDK.restorePurchase();
        Assert.Contains("noAds True", mAnswers);
        Shop.Inst.Init();
        Assert.True(Shop.Inst.IsNoAds);
    }
}
