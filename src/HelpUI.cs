/*
 * Tutorial panel. Its OK button leaves help mode, marks the tutorial done, plays the end animation
 * and reopens the panel stored by Show(previous) one second later. OpenClickHint and
 * CloseClickHint toggle the hint object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : GameUIPanel {
    public GameObject m_clickHint;

    public void OkBt_OnClick() 
    {
        CreatGameObject.creator.DestroyCurrentObject();
        // Clears the flag Stick.AddForce reads, so a tap right after this does not count as a hit
        // on the first position.
        GameManager.manager.m_position1IsCorrect = false;
        GameManager.manager.m_gameIsHelp = false;
        Hide();
        GameManager.manager.HaveDoHelp = true;
        GameManager.manager.PlayEndAnimation();        
		AudioMgr.Inst.PlayClickMusic();
        m_clickHint.SetActive(false);
        Invoke("ShowPreviousPanel",1);
    }

    public void OpenClickHint() 
    {
        m_clickHint.SetActive(true);
    }

    public void CloseClickHint() 
    {
        m_clickHint.SetActive(false);
    }

    private void ShowPreviousPanel() 
    {
        if( mPreviousPanel != null ){
            mPreviousPanel.Show();
        }
    }
}
