// Stand-in for the analytics SDK: each call prints one line with its arguments. Nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public enum AccountType
{
    ANONYMOUS
}

public static class TalkingDataGA
{
    internal static void Print(string call, params object[] arguments)
    {
        Console.WriteLine("[analytics] " + call + "(" + string.Join(", ", arguments) + ")");
    }

    public static void OnStart(string appID, string channelId)
    {
        Print("OnStart", appID, channelId);
    }

    public static void OnEnd()
    {
        Print("OnEnd");
    }

    /// <summary>
    /// Derived from the machine's name.
    /// </summary>
    public static string GetDeviceId()
    {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
        return Convert.ToHexString(hash, 0, 8);
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Print("OnEvent", actionId, string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Print("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Print("TDGAAccount.SetAccountType", type);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Print("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataGA.Print("TDGAVirtualCurrency.OnChargeSuccess", orderId);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Print("TDGAMission.OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Print("TDGAMission.OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Print("TDGAMission.OnFailed", missionId, cause);
    }
}
