/*
 * Checks the analytics manager through the console output. A charge success is forwarded only when
 * it matches the item of the last charge request. UI, round and unlock events each reach the test
 * function as one string joined by bars.
 */
using Xunit;

public class AnalysisTests : GameTest
{
    [Fact]
    public void ChargeSuccessReachesTheSdkOnlyForThePendingItem()
    {
        AnalysisMgr.Inst.OnAnalysisSDKChargeRequest("item1", 0.99, "USD");
        // The success names item2 while item1 is pending, so nothing may be forwarded.
        AnalysisMgr.Inst.OnAnalysisSDKChargeSucess("item2");
        Assert.DoesNotContain("OnChargeSuccess", Output);
        AnalysisMgr.Inst.OnAnalysisSDKChargeRequest("item1", 0.99, "USD");
        AnalysisMgr.Inst.OnAnalysisSDKChargeSucess("item1");
        Assert.Contains("OnChargeSuccess", Output);
        // A repeated success for the same item adds no second OnChargeSuccess, so the pending
        // request is used up once.
        AnalysisMgr.Inst.OnAnalysisSDKChargeSucess("item1");
        Assert.Equal(1, Count(Output, "OnChargeSuccess"));
    }

    [Fact]
    public void EventsReachTestFunctionJoinedWithBars()
    {
        AnalysisMgr.Inst.OnUIEvent("UI_Home_Start");
        // The float 12.9 comes out as 12 in the joined string checked below, so the duration is
        // cut to a whole number.
        AnalysisMgr.Inst.OnRoundEvent(12.9f, 40, "Axe");
        AnalysisMgr.Inst.OnItemUnlockEvent(new DefaultTridShopItem { Name = "Default", UnlockType = "Free" });
        Assert.Contains("OnEvent(ButtonClicked, Name=UI_Home_Start)", Output);
        Assert.Contains("setTestFunc2(FLURRY|ButtonClicked|Name|UI_Home_Start)", Output);
        Assert.Contains("setTestFunc2(FLURRY|Round|Round_Duration|12|Round_Score|40|Round_Item|Axe)", Output);
        Assert.Contains("setTestFunc2(FLURRY|UnlockItem|ItemName|Default|UnlockType|Free)", Output);
    }
}
