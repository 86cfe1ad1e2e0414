/*
 * The continue button restores normal time, hides this object and restarts the music.
 */
using UnityEngine;

public class PuseUI : MonoBehaviour {

    public void OnContinueBtClick()
    {        
        Time.timeScale = 1;
        gameObject.SetActive(false);
        AudioMgr.Inst.RestartMusic();
    }
}
