/*
 * In-round HUD. Showing it writes the level number into the score label, re-enables stick taps,
 * logs the round start, and shows a banner ad unless the no-ads purchase is owned. ReStart resumes
 * time and hides the pause button.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;


public class RoundUI : GameUIPanel 
{
    public Text m_ScoreUI;

    public Button m_PauseBT;

    protected override void OnShow()
    {
        m_ScoreUI.text = GameManager.manager.m_currentLevel.ToString();
        // Stick.Update fires only while pointerOnButton is false.
        GameManager.manager.pointerOnButton = false;
        AnalysisMgr.Inst.OnRoundStart(GameManager.manager.GetLevelString());
        base.OnShow();
        if (!Shop.Inst.IsNoAds)
        {
            IxlatorIAPSDK.showBanner();
        }
    }

    public void SetMhideFalse() 
    {
       
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
    public void SetScore(string pScoreText)
    {
        m_ScoreUI.text = pScoreText;
    }
    public void ReStart()
    {
        Time.timeScale = 1;
        m_PauseBT.gameObject.SetActive(false);
        GameManager.manager.pointerOnButton = false;
    }
}
