/*
 * Runs one level round and its outcome. Saved progress is loaded in Awake, shop and native ad and
 * store callbacks are wired in Start, and the class then reacts to scoring and failure. AddScore
 * counts down the points left, and reaching m_currentLevel schedules GamePass and LevelClear.
 * GameOver schedules the end animation and a return to the start panel. Both paths go through
 * RoundEnd, which saves the round total and paces ads. Many steps run through Invoke with
 * method-name strings, so renaming those private methods silently stops them from running.
 */
using System;
using UnityEngine;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    private int mScore = 0;

    /// <summary>
    /// Round count loaded from disk in Awake; mRoundCount counts only the rounds finished since
    /// then.
    /// </summary>
    private int mSDroundCount = 0;
    private int mRoundCount = 0;
    private bool mSDKInited = false;
    private bool mhelp = false;

    /// <summary>
    /// Static instance assigned in Awake, used by Scene and LeftHelpWheel.
    /// </summary>
    public static GameManager manager;

    [HideInInspector]
    public int m_currentTimeIndex;
    [HideInInspector]
    public int m_currentLevel = 1;

    [HideInInspector]
    public bool m_foucse = true;

    public Vector3 conveyorSpeed;

    [HideInInspector]
    public bool m_position1IsCorrect;
    [HideInInspector]
    public bool m_position2IsCorrect;

    public EndUI m_overView;
    public RoundUI m_roundPanel;
    public StartUI m_startPanel;
    public SettingsUI m_settingPanel;
    public GameObject m_pausePanel;
    public HelpUI m_helpPanel;
 

    public BoxCollider[] m_shows;

    [HideInInspector]
    public bool pointerOnButton;

    public float[] m_configPauseTimes = new float[7];

    public Score m_RoudScore;
    [HideInInspector]
    public bool m_endPanelisShow;

    [HideInInspector]
    public bool m_gameIsHelp;

    public Animator m_cameraAnimator;
    public Animator m_show1Animator;
    public Animator m_show2Animator;
    private void Awake()
    {
        Application.targetFrameRate = 60;
        Localization.SetLanguage(Application.systemLanguage);
        Input.multiTouchEnabled = false;
        // Read in Awake, so the values are ready before any Start in the scene queries them.
        mSDroundCount = ConfigHelper.RoundCount;
        manager = this;
        m_currentLevel = ConfigHelper.HighLevel;
        mhelp = ConfigHelper.HaveHelp;
        AnalysisMgr.Inst.Init ();
        AnalysisMgr.Inst.SetAccountID ();
    }

    private void Start()
    {
        Shop.Inst.Init();
        InitSDK();
        m_startPanel.Show();
        Shop.Inst.purchaseReturned += Inst_purchaseReturned;
        Shop.Inst.noAdsReturned += Inst_noAdsReturned;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IxlatorIAPSDK.authenticateLocalPlayer();
        }

        // The banner is set up 2 seconds later through a name-based Invoke; InitBanner skips it
        // once no-ads has been bought.
        Invoke("InitBanner", 2f);
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus) {
            m_foucse = true;
            AnalysisMgr.Inst.Init ();
        } else {
            m_foucse = false;
            AnalysisMgr.Inst.Stop ();
        }
    }
   
    private void OnDestroy()
    {
        AnalysisMgr.Inst.Stop ();
    }

    private void Inst_purchaseReturned(string id, bool success)
    {
        try
        {
            // A missing item or a reporting failure is caught below and logged, so this shop event
            // does not throw back into Shop.
            IShopItem shopItem = Shop.Inst.GetItemByID(id);
            string itemName = id;
            double price = shopItem.Price;
            string currencyType = shopItem.PriceUnit;
            // The request is reported for every returned purchase, and success is reported in
            // addition only when success is true.
            AnalysisMgr.Inst.OnAnalysisSDKChargeRequest(itemName, price, currencyType, 0, string.Empty);
            if (success)
            {

                AnalysisMgr.Inst.OnAnalysisSDKChargeSucess(itemName);
            }

        }
        catch (Exception ex)
        {
            Debug.LogError("ShopPurchaseStatistics failed:" + ex.Message);
        }
        
    }

    private void Inst_noAdsReturned(bool obj)
    {
        // Only a true result changes anything; false leaves the banner and buttons as they are.
        if (obj)
        {
            m_startPanel.SetNoAdsButtonToRate();
            m_settingPanel.SetRestoreBtnHide();
            IxlatorIAPSDK.removeBanner();      

        }


    }

    #region 重写字段
    public int Score
    {
        get
        {
            return mScore;
        }

        set
        {
            // Negative values are ignored, so the score keeps its previous value.
            if (value >= 0)
            {
                mScore = value;
            }
        }
    }

    public bool HaveDoHelp
    {
        get
        {
            return mhelp;
        }

        set
        {
            // Writes to disk only when the value changes, so setting the same value again does no
            // I/O.
            if (value != mhelp)
            {
                mhelp = value;
                ConfigHelper.HaveHelp = value;
            }
        }
    }

    public int RoundCount
    {
        get
        {
            // Total across sessions: the count saved at Awake plus the rounds finished since then.
            return mRoundCount + mSDroundCount;
        }
    }
    #endregion
    public void PlayStartAnimation()
    {
        m_cameraAnimator.SetBool("start",true);
        // The shows start 0.2 s after the camera; PlayEndAnimation reverses the order, stopping
        // the shows first and the camera 0.8 s later.
        Invoke("PlayShowStart", 0.2f);
    }

    private void PlayShowStart()
    {
        m_show1Animator.SetBool("start", true);
        m_show2Animator.SetBool("start", true);
    }

    public void PlayEndAnimation()
    {
        m_show1Animator.SetBool("start", false);
        m_show2Animator.SetBool("start", false);
        Invoke("PlayCameraEnd", 0.8f);
    }

    public void PauseGame()
    {
        // With timeScale at 0, pending Invoke calls wait as well, because Invoke delays count
        // scaled time.
        Time.timeScale = 0f;
        AudioMgr.Inst.PuaseMusic();

        m_pausePanel.SetActive(true);
    }

    private void PlayCameraEnd()
    {
        m_cameraAnimator.SetBool("start", false);
    }



    //创建pose1砖块
    public void CreateWheel()
    {
        // Position 1 stops spawning once the score equals the level, and position 2 stops one
        // point earlier; for level 3 they stop at scores 3 and 2.
        if (mScore == m_currentLevel)
            return;
        CreatGameObject.creator.CreateWheel();
    }

    //创建pose2砖块
    public void CreateWheelAtAnthorePosition()
    {
        if (mScore == m_currentLevel - 1)
            return;
        CreatGameObject.creator.CreateWheelAtAnthorPosition();
    }

    public void OpenShowsCollider(int id)
    {
        // id indexes m_shows; false makes the collider solid, and OffShowsCollider turns it back
        // into a trigger.
        m_shows[id].isTrigger = false;
    }

    public void OffShowsCollider(int id)
    {
        m_shows[id].isTrigger = true;
    }

    public void AddScore()
    {
        mScore++;
        // Shows the points still needed; at level 5, the second point shows 3.
        m_roundPanel.SetScore((m_currentLevel - mScore).ToString());
        m_RoudScore.PlayAddClip();
        // Scene reads the updated Score, so the increment must come before this call.
        Scene.m_inst.SetMaterial();
        if (mScore == m_currentLevel)
        {
            // GamePass runs at 0.3 s and LevelClear at 0.5 s, so the pass screen and round count
            // are handled before the level advances.
            Invoke("GamePass",0.3f);
            Invoke("LevelClear", 0.5f);
        }
    }

    public void GaveHint()
    {
        m_helpPanel.OpenClickHint();
    }

    public void CloseHint()
    {
        m_helpPanel.CloseClickHint();
    }


    //获取当前关卡的string  格式为 Level_001
    public string GetLevelString()
    {
        // Pads the number to three digits: 7 gives Level_007, 42 gives Level_042, and 100 or more
        // gets no padding.
        if (m_currentLevel < 10)
        {
            return "Level_00" + m_currentLevel;
        }
        else if (m_currentLevel >= 10 && m_currentLevel < 100)
        {
            return "Level_0" + m_currentLevel;
        }
        return "Level_" + m_currentLevel;
    }

    //游戏结束
    public void GameOver()
    {
        // Only a call made while m_endPanelisShow is false goes on.
        if (m_endPanelisShow) return;
        m_endPanelisShow = true;
        m_roundPanel.Hide();
        Invoke("OverHandle", 0.3f);
        // Submits the current level number, not the score.
        SubmitLevel();
    }

    private void OverHandle()
    {
        // false marks the round as failed in analytics; GamePass sends true.
        AnalysisMgr.Inst.OnRoundEnd(GetLevelString(),false);
        CreatGameObject.creator.DestroyCurrentObject();
        PlayEndAnimation();
        Invoke("ShowStartPanel",1f);
    }

    private void ShowStartPanel()
    {
        RoundEnd();
        m_startPanel.Show();
    }

    private void SubmitLevel()
    {
        // Platforms other than Android and iOS submit nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            IxlatorIAPSDK.submitScoreToCatagory(m_currentLevel, Consts.RANKBUTTON_TEXT_ANDROID); 
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IxlatorIAPSDK.submitScoreToCatagory(m_currentLevel, Consts.RANKBUTTON_TEXT_IOS);
        }
    }

    private void GamePass()
    {
        m_roundPanel.Hide();
        AnalysisMgr.Inst.OnRoundEnd (GetLevelString (), true);
        RoundEnd();
        m_overView.Show();
        SubmitLevel();
    }

    private void InitBanner()
    {
        if (!Shop.Inst.IsNoAds)
        {
            IxlatorIAPSDK.initBannerAndInterstitial(0);
        }

    }

    private void RoundEnd()
    {
        mRoundCount += 1;
        // Saves the running total; with 12 saved at startup, the third finished round writes 15.
        ConfigHelper.RoundCount = mSDroundCount + mRoundCount;
        IxlatorIAPSDK.showIRate();
        // Ads follow every fifth round since Awake, such as rounds 5 and 10, unless no-ads was
        // bought.
        if (!Shop.Inst.IsNoAds && mRoundCount % Consts.ADS_FREQUENCY == 0)
            Invoke("ShowAds",0.3f);
    }

    private void LevelClear()
    {
        int currHighLevel = ConfigHelper.HighLevel;
        // The saved high level rises only when the cleared level equals it and is below 100;
        // clearing level 8 with 8 saved stores 9.
        if (m_currentLevel == currHighLevel && currHighLevel < 100)
        {
            ConfigHelper.HighLevel = currHighLevel + 1;
        }
        // The level in memory still advances, up to 100, even when the save was not changed.
        if (m_currentLevel < 100)
        {
            m_currentLevel += 1;
        }
        AudioMgr.Inst.PlayPassAdudio();
    }

    private void ShowAds()
    {
        try
        {
            int count = 2;   //概率1/count 视频, (count-1)/count insert
            bool isNormalVideo = RandomBool(count);
            // A video is shown only when it was both chosen and already fetched; otherwise the
            // interstitial is shown, and in either case the next one is requested right after.
            if (isNormalVideo && IxlatorIAPSDK.ifSucFetchNormalVideo())
            {
                IxlatorIAPSDK.showNormalVideo();
                IxlatorIAPSDK.fetchNormalVideo();
            }
            else
            {
                IxlatorIAPSDK.showBigAd();
                IxlatorIAPSDK.addBigAd();
            }
            
        }
        catch (Exception ex)
        {
            Debug.LogError("fetch video failed:" + ex);
        }
    }

    private bool RandomBool(int count)
    {
        // Range(int, int) excludes the maximum, so Value runs from 0 to count-1 and true comes
        // with probability 1/count; count 2 gives one in two, and count 1 never gives true.
        var Value = UnityEngine.Random.Range(0, count);
        if (Value == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void InitSDK()
    {
        // Runs once; the flag is set on every platform, although callbacks are registered only on
        // iOS and Android.
        if (!mSDKInited)
        {
            
            if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.Android)
            {
                    IxlatorIAPSDK.setAudioCallBack(gameObject.name,
                    new delstartAudioCallBack(startAudioCallBack),
                    new delfinishAudioCallBack(finishAudioCallBack));

                IxlatorIAPSDK.setPushADCallBack(gameObject.name,
                    new delpushadcloseCallBack(pushadcloseCallBack),
                    new delpushadshowCallBack(pushadshowCallBack));
                IxlatorIAPSDK.setIncentivizedVedioCallBack(gameObject.name,
                    new delfinshRewardedVedioCallBack(finshRewardedVedioCallBack),
                    new delnotfinshRewardedVedioCallBack(notfinshRewardedVedioCallBack));
            }
            mSDKInited = true;
        }
    }

    [AOT.MonoPInvokeCallback(typeof(delpurchaseCallBack))]
    static void pushadcloseCallBack()
    {
       
    }
    [AOT.MonoPInvokeCallback(typeof(delpushadshowCallBack))]
    static void pushadshowCallBack()
    {
       
    }
    /// <summary>
    /// Static methods marked MonoPInvokeCallback can be called from native code under AOT
    /// compilation such as IL2CPP.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(delstartAudioCallBack))]
    static void startAudioCallBack()
    {
        // All game audio stays paused between the start and finish audio callbacks.
        AudioListener.pause = true;
    }
    [AOT.MonoPInvokeCallback(typeof(delfinishAudioCallBack))]
    static void finishAudioCallBack()
    {

        AudioListener.pause = false;
    }

    [AOT.MonoPInvokeCallback(typeof(delfinshRewardedVedioCallBack))]
    static void finshRewardedVedioCallBack(string adtag)
    {
     
    }
    [AOT.MonoPInvokeCallback(typeof(delnotfinshRewardedVedioCallBack))]
    static void notfinshRewardedVedioCallBack(string adtag)
    {
      
    }
}
