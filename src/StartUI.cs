/*
 * Drives the start screen: level selection with press-and-hold repeat; buttons for settings, help,
 * start, leaderboard, like, and ad removal or rating; and the level and rounds-played labels. The
 * three click flags form a latch: once start, settings or help is pressed, every other handler
 * returns early until OnShow clears them on the next showing. Level changes are written straight
 * to GameManager and read back by OnShow, so the chosen level carries across showings.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class StartUI : GameUIPanel
{
    /// <summary>
    /// Hold state: maddDown or mreduceDown marks a held button, mfrontTime is when the last step
    /// happened, and mcheckTime is the repeat interval in seconds.
    /// </summary>
    private bool maddDown = false;
    private float mfrontTime = 0;
    private float mcheckTime = 0.2f;
    private bool mreduceDown = false;
    private int mlevelNum = 0;
    private bool mSetBtClick = false; private bool mHelpBtClick = false; private bool mStartBtClick = false;

    public GameUIPanel m_SettingsUI;
    public Image m_NoAdsButton;
    public Sprite m_RateImage;
    public GameUIPanel m_RoundUI;

    public Text m_Level;
    public Text m_Round;
    public GameUIPanel m_HelpUI;

    public Font m_CNFont;
    public Font m_ENFont;

    protected override void Awake()
    {
        base.Awake();
    }

    void Update()
    {
        // Adding wins when both buttons are held. With the 0.2 second interval, holding add for
        // one second steps the level about four times, since each step resets the timer.
        if (maddDown)
        {
            if (Time.time - mfrontTime > mcheckTime)
            {
                AddLevel();
                mfrontTime = Time.time;
            }
        }
        else if (mreduceDown)
        {
            if (Time.time - mfrontTime > mcheckTime)
            {
                ReduceLevel();
                mfrontTime = Time.time;
            }
        }
    }

    public void AddBt_Down()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        maddDown = true;
        // The press only starts the timer; the first step comes from Update once more than
        // mcheckTime has passed.
        mfrontTime = Time.time;
    }

    public void AddBt_Up()
    {
        maddDown = false;
    }

    public void ReduceBt_Down()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        mreduceDown = true;
        mfrontTime = Time.time;
    }

    public void ReduceBt_Up()
    {
        mreduceDown = false;
    }

    public void AddLevel()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        // The upper bound is ConfigHelper.HighLevel and the lower bound in ReduceLevel is 1. At
        // either bound no sound plays and nothing changes.
        if (mlevelNum == ConfigHelper.HighLevel)
        {
            return;
        }
        AudioMgr.Inst.PlayClickMusic();
        mlevelNum++;
        m_Level.text = GetLevelText() + mlevelNum.ToString();
        // Init reads this GameManager value back on the next showing, so the choice survives
        // hiding the panel.
        GameManager.manager.m_currentLevel = mlevelNum;
    }


    public void ReduceLevel()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        if (mlevelNum == 1)
        {
            return;
        }
        AudioMgr.Inst.PlayClickMusic();
        mlevelNum--;
        m_Level.text = GetLevelText() + mlevelNum.ToString();
        GameManager.manager.m_currentLevel = mlevelNum;
    }

    public void AdsBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        // Before ad removal is bought, the button starts the purchase; afterwards it opens the app
        // rating page, matching the sprite swap in SetNoAdsButton.
        if (!Shop.Inst.IsNoAds)
        {
            AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_NOADS);
            Shop.Inst.NoAds();
        }
        else
        {
            AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_END_RATE);
            IxlatorIAPSDK.showRateApp(Consts.APP_PACKAGE, "YOUR_APP_STORE_ID");
        }
        AudioMgr.Inst.PlayClickMusic();
    }
    public void SettingsBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        mSetBtClick = true;
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_SETTINGS);
        Hide();
        // Invoke finds the method by name, so renaming OpenSetView breaks this without a compile
        // error.
        Invoke("OpenSetView", 0.5f);
        AudioMgr.Inst.PlayClickMusic();
    }
    public void HelpBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        mHelpBtClick = true;
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_HELP);
        Hide();
        m_HelpUI.Show(this);
        GameManager.manager.PlayStartAnimation();
        // The help wheel and stick are created 1.2 seconds later, after the start animation has
        // begun.
        Invoke("CreateHelpWheelAndStick", 1.2f);
        GameManager.manager.m_gameIsHelp = true;
    }
    public void StartBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        mStartBtClick = true;
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_START);
        Hide();
        GameManager.manager.PlayStartAnimation();
        // Players who have not done the help yet are sent through it instead of a normal round,
        // with the same delayed creation.
        if (GameManager.manager.HaveDoHelp)
        {
            Invoke("CreateWheelAndStick", 1.2f);
            m_RoundUI.Show();
        }
        else
        {
            m_HelpUI.Show(this);
            Invoke("CreateHelpWheelAndStick", 1.2f);
            GameManager.manager.m_gameIsHelp = true;
        }
    }
    public void RankBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        AudioMgr.Inst.PlayClickMusic();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_RANK);
        // On iOS the player is authenticated before the leaderboard opens. On platforms other than
        // iOS and Android, only the sound and the analytics event happen.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IxlatorIAPSDK.authenticateLocalPlayer();
            IxlatorIAPSDK.showLeaderboard("YOUR_LEADERBOARD_ID");

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            IxlatorIAPSDK.showLeaderboard("com.ixlator.temponuts.score");
        }
    }
    public void PraiseBtn_OnClick()
    {
        if (mStartBtClick || mSetBtClick || mHelpBtClick)
            return;
        AudioMgr.Inst.PlayClickMusic();
        IxlatorIAPSDK.dianZan();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_HOME_LIKE);
    }

    public void SetNoAdsButtonToRate()
    {
        m_NoAdsButton.sprite = m_RateImage;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Clearing the latch here is the only place the other buttons are re-enabled after start,
        // settings or help.
        mSetBtClick = false; mHelpBtClick = false; mStartBtClick = false;
        Init();
        IxlatorIAPSDK.hideBanner();
    }

    private void OpenSetView()
    {
        m_SettingsUI.Show();
    }

    private void CreateWheelAndStick()
    {
        CreatGameObject.creator.CreateStick();
        CreatGameObject.creator.CreateWheel();
    }

    private void CreateHelpWheelAndStick()
    {
        CreatGameObject.creator.CreateStick();
        CreatGameObject.creator.CreateHelpWheel();
    }

    private void Init()
    {
        SetNoAdsButton();
        CreatGameObject.creator.SetStickShadowOn();
        GameManager.manager.pointerOnButton = true;
        mlevelNum = GameManager.manager.m_currentLevel;
        m_Level.text = GetLevelText() + mlevelNum.ToString();
        m_Round.text = GetRoundText() + GameManager.manager.RoundCount;
    }

    private string GetLevelText()
    {
        // Besides returning the label, both text helpers set the font and size of their Text, so
        // the number appended by callers is drawn in the matching font. Chinese uses m_CNFont and
        // every other language uses m_ENFont.
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            m_Level.font = m_CNFont;
            m_Level.fontSize = 48;
            return "关卡";
        }
        else
        {
            m_Level.font = m_ENFont;
            m_Level.fontSize = 48;
            return "LEVEL";
        }
    }

    private string GetRoundText()
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            m_Round.font = m_CNFont;
            m_Round.fontSize = 20;
            return "已玩轮数：";
        }
        else
        {
            m_Round.font = m_ENFont;
            m_Round.fontSize = 20;
            return "ROUNDS PLAYED：";
        }
    }

    private void SetNoAdsButton()
    {
        // Only switches to the rating sprite; nothing here switches back if ad removal is not
        // owned.
        if (Shop.Inst.IsNoAds)
        {
            m_NoAdsButton.sprite = m_RateImage;
        }
    }

    protected override void OnHide()
    {
        // Leaving the start screen resets the score, the placement flags and the objects of the
        // previous game.
        GameManager.manager.m_endPanelisShow = false;
        GameManager.manager.Score = 0;
        CreatGameObject.creator.DestroyCurrentObject();
        GameManager.manager.pointerOnButton = false;
        GameManager.manager.m_position1IsCorrect = false;
        GameManager.manager.m_position2IsCorrect = false;
        AudioMgr.Inst.PlayClickMusic();
        base.OnHide();
    }
}
