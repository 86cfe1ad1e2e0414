/*
 * Shows FPSMgr's update rate, render rate and real time in three Text labels, refreshed whenever
 * FPSMgr calls UpdateFPS as a render window closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSTest : MonoBehaviour {
    public Text updateFPS;
    public Text renderFPS;
    public Text curTime;

    private string updateFPSname = "updateFPS:";
    private string renderFPSname = "renderFPS:";
    private string curTimename = "curTime:";
	// Use this for initialization
	void Start () {
	
	}
	
	public void  UpdateFPS () {
        updateFPS.text = updateFPSname + FPSMgr.Inst.updateFPS;
        renderFPS.text = renderFPSname + FPSMgr.Inst.renderFPS;
        curTime.text = curTimename + FPSMgr.Inst.curTime;
    }
}
