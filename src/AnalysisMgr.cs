/*
 * Reports gameplay, UI and purchase events to the TalkingData analytics SDK. Several of them are
 * also sent as a pipe-joined string through IxlatorIAPSDK.setTestFunc2. A single lazily created
 * instance is reached through Inst; Init starts the SDK session, SetAccountID binds an anonymous
 * account to the device ID, and Stop ends the session. Purchase tracking takes two steps:
 * OnAnalysisSDKChargeRequest stores the item and a generated order ID, and
 * OnAnalysisSDKChargeSucess reports success only when its item matches, then clears that pending
 * state. Every SDK call is wrapped so an exception is logged rather than thrown, except in
 * OnRoundEnd.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class AnalysisMgr
{
	/// <summary>
	/// Field separator inserted by BuildTestFunctionParams between the parts of each string sent to
	/// setTestFunc2.
	/// </summary>
	public const string SEPERATOR_TEST_FUNCTION_PARAMS = "|";

	/// <summary>
	/// Leading field of every string this class passes to setTestFunc2.
	/// </summary>
	public const string FUNCTION_NAME_FLURRY = "FLURRY";

	/// <summary>
	/// Button names meant as the value of OnUIEvent's Name key; none of these UI constants is
	/// referenced inside this class.
	/// </summary>
	public const string EVENT_UI_HOME_NOADS = "UI_Home_NoAds";

	public const string EVENT_UI_HOME_SETTINGS = "UI_Home_Settings";

	public const string EVENT_UI_HOME_RANK = "UI_Home_Rank";

	public const string EVENT_UI_HOME_LIKE = "UI_Home_Like";

	public const string EVENT_UI_HOME_HELP = "UI_Home_Help";

	public const string EVENT_UI_HOME_START = "UI_Home_Start";

	public const string EVENT_UI_HOME_PANEL = "UI_Home_Panel";

	public const string EVENT_UI_END_SHARE = "UI_End_Share";

	public const string EVENT_UI_END_RATE = "UI_End_Rate";

	public const string EVENT_UI_END_CONTINUE = "UI_End_Continue";

	public const string EVENT_UI_END_START = "UI_End_Start";

	public const string EVENT_UI_END_GIFT_FIRST = "UI_End_Gift_First";

	public const string EVENT_UI_END_LOTTERY_FIRST = "UI_End_Lottery_First";

	public const string EVENT_UI_END_GIFT = "UI_End_Gift";

	public const string EVENT_UI_END_LOTTERY = "UI_End_Lottery";

	public const string EVENT_UI_END_ADS = "UI_End_Ads";

	public const string EVENT_UI_END_TRIAL = "UI_End_Trial";

	public const string EVENT_UI_SETTINGS_EMAIL = "UI_Settings_Email";

	public const string EVENT_UI_SETTINGS_FACEBOOK = "UI_Settings_Facebook";

	public const string EVENT_UI_SETTINGS_TWITTER = "UI_Settings_Twitter";

	public const string EVENT_UI_SETTINGS_RESTORE = "UI_Settings_Restore";

	public const string EVENT_UI_SETTINGS_SOUND = "UI_Settings_Sound";

	public const string EVENT_UI_SETTINGS_BACK = "UI_Settings_Back";

	public const string EVENT_UI_PURCHASE_CANCEL = "UI_Purchase_Cancel";

	public const string EVENT_UI_PURCHASE_SELECT = "UI_Purchase_SELECT";

	public const string EVENT_UI_PURCHASE_FACEBOOK = "UI_Purchase_Facebook";

	public const string EVENT_UI_PURCHASE_TWITTER = "UI_Purchase_Twitter";

	public const string EVENT_UI_PURCHASE_BUY = "UI_Purchase_Buy";

	public const string EVENT_UI_LOTTERY_CONFIRM = "UI_Lottery_Confirm";

	public const string EVENT_UI_LOTTERY_CANCEL = "UI_Lottery_Cancel";

	public const string EVENT_UI_LOTTERY_SHARE = "UI_Lottery_Share";

	/// <summary>
	/// Event IDs and parameter keys used only inside this class; changing them changes the names
	/// under which events are recorded.
	/// </summary>
	private const string EVENT_ID_UI = "ButtonClicked";

	private const string EVENT_ID_UNLOCK_ITEM = "UnlockItem";

	private const string EVENT_KEY_BUTTON = "Name";

	private const string EVENT_KEY_ITEM_NAME = "ItemName";

	private const string EVENT_KEY_ITEM_TYPE = "UnlockType";

	/// <summary>
	/// Of the charge IDs, only EVENT_ID_CHARGE_ADS is used here, by OnAnalysisSDKChargeSucess.
	/// </summary>
	public const string EVENT_ID_CHARGE_ADS = "Charge_NoAds";

	public const string EVENT_ID_CHARGE_ITEM_PIGBANK = "Charge_PigBank";

	public const string EVENT_ID_CHARGE_ITEM_BLUEMOUSE = "Charge_BlueMouse";

	public const string EVENT_ID_CHARGE_ITEM_GREENdRAGON = "Charge_GreenDragon";

	/// <summary>
	/// EVENT_ID_ROUND and the three Round_ keys make up the event OnRoundEvent sends; the level,
	/// pass, die and unlock keys are not referenced in this class.
	/// </summary>
	public const string EVENT_ID_ROUND = "Round";

	public const string EVENT_KEY_ROUND_DURATION = "Round_Duration";

	public const string EVENT_KEY_ROUND_SCORE = "Round_Score";

	public const string EVENT_KEY_ROUND_ITEM = "Round_Item";

	public const string EVENT_KEY_ROUND_LEVEL = "Round_Level_";

	public const string EVENT_KEY_ROUND_PASS = "Pass";

	public const string EVENT_KEY_ROUND_DIE = "Die";

	public const string EVENT_KEY_ITEM_UNLOCK_NAME = "UnlockItem_Name";

	public const string EVENT_KEY_ITEM_UNLOCK_TYPE = "UnlockItem_Type";

	/// <summary>
	/// Failure reason that OnRoundEnd passes to TDGAMission.OnFailed for every failed level.
	/// </summary>
	public const string DIE_RESON = "手残";

	/// <summary>
	/// Shared by OnAnalysisSDKRoundStart and OnAnalysisSDKRoundFinished, so the finish call closes
	/// the mission the start call opened.
	/// </summary>
	private const string MISSION_ID = "RiverJumpRound";

	private static AnalysisMgr _inst;

	/// <summary>
	/// Pending purchase state set by OnAnalysisSDKChargeRequest and cleared by
	/// OnAnalysisSDKChargeSucess; only one request is held, so a second request overwrites the
	/// first.
	/// </summary>
	private string mChargeRequestItemID = string.Empty;

	private string mChargeRequestOrderID = string.Empty;

	/// <summary>
	/// Created on first access; the private constructor makes this the only way to obtain an
	/// instance.
	/// </summary>
	public static AnalysisMgr Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new AnalysisMgr();
			}
			return _inst;
		}
	}

	private AnalysisMgr()
	{
	}

	public void Init()
	{
		try
		{
			// Starts the TalkingData session with the app ID and Consts.TD_CHANNEL_ID; a failure
			// is logged and not rethrown.
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", Consts.TD_CHANNEL_ID);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.InitTalkingData:" + ex.Message);
		}
	}

	public void SetAccountID()
	{
		try
		{
			// The SDK's device ID becomes the account ID, so each device counts as one anonymous
			// account; a null account is only logged.
			TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
			if (account != null)
			{
				account.SetAccountType(AccountType.ANONYMOUS);
			}
			else
			{
				Debug.Log("Error when set talking data account................");
			}
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.InitTalkingData:" + ex.Message);
		}
	}

	public void Stop()
	{
		try
		{
			TalkingDataGA.OnEnd();
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.Stop:" + ex.Message);
		}
	}

	public void OnAnalysisSDKChargeRequest(string pItemID, double pPrice, string pPriceUnit, double pVirtualMoney = 0.0, string pPaymentType = "")
	{
		mChargeRequestItemID = pItemID;
		// The order ID is the device ID with the current seconds stamp appended, e.g. device ID
		// abc at stamp 1700000000 gives abc1700000000.
		mChargeRequestOrderID = TalkingDataGA.GetDeviceId() + TimeStamp_Now();
		try
		{
			TDGAVirtualCurrency.OnChargeRequest(mChargeRequestOrderID, pItemID, pPrice, pPriceUnit, pVirtualMoney, pPaymentType);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnChargeRequest:" + ex.Message);
		}
	}

	public int TimeStamp_Now()
	{
		// Whole seconds elapsed since the Unix epoch, measured against DateTime.Now; the int cast
		// drops the fraction.
		DateTime d = new DateTime(1970, 1, 1);
		return (int)(DateTime.Now - d).TotalSeconds;
	}

	public void OnAnalysisSDKChargeSucess(string pItemID)
	{
		// Success goes to the SDK only for the item the last request named; any other ID skips
		// that call but still clears the pending state below.
		if (pItemID == mChargeRequestItemID)
		{
			try
			{
				TDGAVirtualCurrency.OnChargeSuccess(mChargeRequestOrderID);
			}
			catch (Exception ex)
			{
				Debug.Log("Error when calling AnalysisMgr.OnChargeSucess:" + ex.Message);
			}
		}
		mChargeRequestItemID = string.Empty;
		mChargeRequestOrderID = string.Empty;
		// Only the no-ads product maps to an event ID; for any other item eventId stays empty and
		// the string sent is FLURRY| (the name, a separator and an empty field).
		string eventId = string.Empty;
		if (pItemID == Shop.Inst.NoadsID)
		{
			eventId = EVENT_ID_CHARGE_ADS;
		}
		string testFunctionParams = BuildTestFunctionParams(FUNCTION_NAME_FLURRY, eventId);
		try
		{
			IxlatorIAPSDK.setTestFunc2(testFunctionParams);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnChargeSucess:" + ex.Message);
		}
	}

	public void OnAnalysisSDKRoundStart()
	{
		try
		{
			// Uses the fixed MISSION_ID, unlike OnRoundStart, which takes the mission name from
			// its caller.
			TDGAMission.OnBegin(MISSION_ID);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundStart:" + ex.Message);
		}
	}

	public void OnAnalysisSDKRoundFinished()
	{
		try
		{
			TDGAMission.OnCompleted(MISSION_ID);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundFinished:" + ex.Message);
		}
	}

	public void OnRoundEvent(float pRoundDuration, int pRoundScore, string pItemName)
	{
		// The int cast truncates toward zero, so a 12.9 second round is reported as 12.
		int duration = (int)pRoundDuration;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(EVENT_KEY_ROUND_DURATION, duration);
		dictionary.Add(EVENT_KEY_ROUND_SCORE, pRoundScore);
		dictionary.Add(EVENT_KEY_ROUND_ITEM, pItemName);
		try
		{
			TalkingDataGA.OnEvent(EVENT_ID_ROUND, dictionary);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundEvent:" + ex.Message);
		}
		// Carries the same three values as the dictionary, flattened in key, value order, e.g.
		// duration 12, score 30 and item Cat give
		// FLURRY|Round|Round_Duration|12|Round_Score|30|Round_Item|Cat.
		string testFunctionParams = BuildTestFunctionParams(FUNCTION_NAME_FLURRY, EVENT_ID_ROUND, EVENT_KEY_ROUND_DURATION, duration.ToString(), EVENT_KEY_ROUND_SCORE, pRoundScore.ToString(), EVENT_KEY_ROUND_ITEM, pItemName);
		try
		{
			IxlatorIAPSDK.setTestFunc2(testFunctionParams);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundEvent:" + ex.Message);
		}
	}

	public void OnRoundStart(string level)
	{
		try
		{
			TDGAMission.OnBegin(level);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundEvent:" + ex.Message);
		}
	}

	public void OnRoundEnd(string level, bool pass)
	{
		// A pass closes the level mission as completed; otherwise it is marked failed with
		// DIE_RESON. SDK exceptions here are not caught and reach the caller.
		if (pass)
		{
			TDGAMission.OnCompleted(level);
		}
		else
		{
			TDGAMission.OnFailed(level, DIE_RESON);
		}
	}

	public void OnUIEvent(string pButtonName)
	{
		// The button name goes to TalkingData under key Name, then the same pair is sent as
		// FLURRY|ButtonClicked|Name|button.
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(EVENT_KEY_BUTTON, pButtonName);
		try
		{
			TalkingDataGA.OnEvent(EVENT_ID_UI, dictionary);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnUIEvent:" + ex.Message);
		}
		string testFunctionParams = BuildTestFunctionParams(FUNCTION_NAME_FLURRY, EVENT_ID_UI, EVENT_KEY_BUTTON, pButtonName);
		try
		{
			IxlatorIAPSDK.setTestFunc2(testFunctionParams);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnUIEvent:" + ex.Message);
		}
	}

	public void OnItemUnlockEvent(IShopItem pItem)
	{
		// pItem is read outside any try block, so a null item throws to the caller before anything
		// is sent.
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(EVENT_KEY_ITEM_NAME, pItem.Name);
		// The unlock type is sent as its enum name via ToString, both in the dictionary and in the
		// joined string.
		dictionary.Add(EVENT_KEY_ITEM_TYPE, pItem.UnlockType.ToString());
		try
		{
			TalkingDataGA.OnEvent(EVENT_ID_UNLOCK_ITEM, dictionary);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnItemUnlockEvent:" + ex.Message);
		}
		string testFunctionParams = BuildTestFunctionParams(FUNCTION_NAME_FLURRY, EVENT_ID_UNLOCK_ITEM, EVENT_KEY_ITEM_NAME, pItem.Name, EVENT_KEY_ITEM_TYPE, pItem.UnlockType.ToString());
		try
		{
			IxlatorIAPSDK.setTestFunc2(testFunctionParams);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnItemUnlockEvent:" + ex.Message);
		}
	}

	/// <summary>
	/// Joins all arguments with | and adds no trailing separator, so (A, B, C) gives A|B|C. The
	/// last element is appended after the loop, so at least one argument is needed; every call here
	/// passes two or more.
	/// </summary>
	private static string BuildTestFunctionParams(params string[] pContents)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < pContents.Length - 1; i++)
		{
			stringBuilder.Append(pContents[i]);
			stringBuilder.Append(SEPERATOR_TEST_FUNCTION_PARAMS);
		}
		stringBuilder.Append(pContents[pContents.Length - 1]);
		return stringBuilder.ToString();
	}
}
