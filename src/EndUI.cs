/*
 * Shows the level-cleared panel. On show it fills the localized level and "cleared" labels, blocks
 * stick taps and removes the current object. Its buttons play a click and log an analytics event,
 * then rate, share or continue. Continue hides the panel, plays the end animation and opens the
 * start panel one second later. Share takes a screenshot first and sends it 0.2 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;

public class EndUI : GameUIPanel 
{
    public Text m_level;
    public Text m_pass;

    public StartUI m_startPanel;
    public Font m_CNFont;
    public Font m_ENFont;

    public void RateBtn_OnClick()
    {
        AudioMgr.Inst.PlayClickMusic();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_END_RATE);
        IxlatorIAPSDK.showRateApp(Consts.APP_PACKAGE, "YOUR_APP_ID");
    }

    public void ShareBtn_OnClick()
    {
        AudioMgr.Inst.PlayClickMusic();
        // ShareApp runs 0.2 s after Shot is called and only reads the picture path then.
        Scene.m_inst.Shot();      
        Invoke("ShareApp", 0.2f);           
    }

    public void ContinueBt_OnClick() 
    {
        
        Hide();
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_END_CONTINUE);
        GameManager.manager.PlayEndAnimation();
        // The start panel appears one second after the end animation is started.
        Invoke("ShowStartPanel",1);
    }

    private void ShowStartPanel() 
    {
        m_startPanel.Show();
    }
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void OnShow()
    {
        // InitUI runs before base.OnShow, so the labels and fonts are set before the shared
        // localization pass and the show animation.
        InitUI();
        base.OnShow();      
    }
    protected override void OnHide()
    {
        base.OnHide();
    }
    private void InitUI()
    {
        // GetLevelText also swaps this label's font to match the language. For example, level 7 in
        // English gives "LEVEL7", with no space.
        m_level.text = GetLevelText() + GameManager.manager.m_currentLevel;
        m_pass.text = GetPassText();
        m_pass.fontSize = 75;
        m_level.fontSize = 79;
        // Stick.Update ignores taps while pointerOnButton is true, so taps on this panel fire no
        // stick.
        GameManager.manager.pointerOnButton = true;
        CreatGameObject.creator.DestroyCurrentObject();
    }

    private string GetLevelText() 
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            m_level.font = m_CNFont;
            return "关卡";
        }
        else
        {
            m_level.font = m_ENFont;
            return "LEVEL";
        }
    }
    private string GetPassText() 
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            m_pass.font = m_CNFont;
            return "通过!";
        }
        else
        {
            m_pass.font = m_ENFont;
            return "CLEARED!"; 
        }
    }

    private void ShareApp() 
    {
        AnalysisMgr.Inst.OnUIEvent(AnalysisMgr.EVENT_UI_END_SHARE);
        IxlatorIAPSDK.shareApp(GetShareText(), Scene.m_inst.GetPicturePath(), Consts.APP_PACKAGE, "YOUR_APP_ID");
    }

    private string GetShareText() 
    {
        if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
        {
            // The level in the share text is one less than the number shown on the level label.
            return "我在#TempoNuts 中玩到第" + (GameManager.manager.m_currentLevel - 1) + "关。你来试试！";
        }
        else
        {
            return "I cleared Level " + (GameManager.manager.m_currentLevel - 1) + " in #TempoNuts ！Can you beat me?";
        }
    }
}
