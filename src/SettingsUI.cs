/*
 * Settings panel. Each button logs an analytics event; all but the sound toggle also play a click.
 * The buttons toggle audio, restore purchases, open feedback email or open the two social actions.
 * Back hides the panel and opens the start panel 0.6 s later. Showing the panel refreshes the
 * sound icon for the current language and audio state, and hides the restore button where it does
 * not apply.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class SettingsUI : GameUIPanel 
{
    public Sprite m_SoundOnSprite;
    public Sprite m_SoundOffSprite;
    public Sprite m_SoundOnSpriteCn;
    public Sprite m_SoundOffSpriteCn;
    public GameUIPanel m_startPanel;

    public Image m_SoundButtonImage;
    public Button m_RestoreBt;

    protected override void Awake() 
    {
        base.Awake();
    }
    public void BackBtn_OnClick() 
    {
        Hide();
        Invoke("ShowPreviousPanel", 0.6f);
        AudioMgr.Inst.PlayClickMusic();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_BACK);
    }

    public void SoundBtn_OnClick()
    {
        // The icon is refreshed right after the toggle so it shows the new state.
        AudioMgr.Inst.IsAudioOn = !AudioMgr.Inst.IsAudioOn;
        SetSoundButton();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_SOUND);
    }

    public void SetRestoreBtnHide() 
    {
        m_RestoreBt.gameObject.SetActive(false);
    }

    public void RestoreBtn_OnClick() 
    {
        AudioMgr.Inst.PlayClickMusic();
        IxlatorIAPSDK.restorePurchase();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_RESTORE);
    }

    public void EmailBtn_OnClick()
    {
        AudioMgr.Inst.PlayClickMusic();
        IxlatorIAPSDK.emailTo("feedback@studio.example", GetEmailText());
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_EMAIL);
    }

    public void FBbt_OnClick() 
    {
        AudioMgr.Inst.PlayClickMusic();
        IxlatorIAPSDK.dianZan();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_FACEBOOK);
    }

    public void TwitterBt_OnClick() 
    {
        AudioMgr.Inst.PlayClickMusic();
        IxlatorIAPSDK.twitterFollow();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_SETTINGS_TWITTER);
    }
    protected override void OnShow()
    {
        SetSoundButton();
        SetRestoreButton();
        base.OnShow();
    }

    /// <summary>
    /// Subject for the feedback email, chosen by language.
    /// </summary>
    private string GetEmailText() 
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            return "TempoNuts 游戏反馈";
        }
        else
        {
            return "TempoNuts Feedback";
        }
    }
    private void SetRestoreButton()
    {
        // Restore is hidden on Android, and on other platforms once the no-ads purchase is owned.
        // This panel never re-activates it.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_RestoreBt.gameObject.SetActive(false);
        }
        else
        {
            if (Shop.Inst.IsNoAds)
            {
                m_RestoreBt.gameObject.SetActive(false);
            }
        }
    }

    private void ShowPreviousPanel()
    {
        // Always returns to m_startPanel rather than the stored previous panel, whichever panel
        // opened settings.
        m_startPanel.Show();
    }
    private void SetSoundButton() 
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            // Four sprites cover the two languages times the two audio states.
            m_SoundButtonImage.sprite = AudioMgr.Inst.IsAudioOn ? m_SoundOnSpriteCn : m_SoundOffSpriteCn;
        }
        else 
        {
            m_SoundButtonImage.sprite = AudioMgr.Inst.IsAudioOn ? m_SoundOnSprite : m_SoundOffSprite;
        }
    }
}
