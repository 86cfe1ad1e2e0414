/*
 * Measures two frame rates, each averaged over half-second windows, and exposes them together with
 * the real time through the static Inst. The update rate averages timeScale/deltaTime over a
 * window counted in scaled time. The render rate averages rendered frames per real second over an
 * unscaled window. When each render window closes, the values are pushed to m_fpsTest for display;
 * Init, called from Awake, must set Inst and the baselines before the first Update.
 */
using UnityEngine;

public class FPSMgr : MonoBehaviour {
    /// <summary>
    /// Set by Init to the most recently initialised instance; other scripts read the values through
    /// it.
    /// </summary>
    static FPSMgr m_Inst = null;
    public static FPSMgr Inst
    {
        get { return m_Inst; }
    }
    //更新计时
    private const float UPDATE_FPS_INTERVAL = .5f;
    //UpdateFPS
    private float m_UpdateFPS;
    public float updateFPS
    {
        get { return m_UpdateFPS; }
    }
    //UpdateFPS总和
    private float m_UpdateFPSTotal;
    //UpdateFrame总数
    private int m_UpdateFrameTotal;
    //剩余时间
    private float m_UpdateTimeLeft;
    //RenderFPS
    private float m_RenderFPS;
    public float renderFPS
    {
        get { return m_RenderFPS; }
    }
    //RenderFPS总和
    private float m_RenderFPSTotal;
    //RenderFrame总数
    private int m_RenderFrameTotal;
    //上一帧Rendered总数
    private int m_RenderedFrameCountLast;
    //剩余时间
    private float m_RenderTimeLeft;
    //上一帧Render时间
    private float m_RenderTimeLast;
    //curTime
    private float m_CurTime;
    public float curTime
    {
        get { return m_CurTime ; }
    }

    //输出测试的fps
    public FPSTest m_fpsTest;

    void Awake()
    {
        Init();
    }
    /// <summary>  
    /// 进行初始化  
    /// </summary>  
    public void Init()
    {
        m_Inst = this;        
        m_UpdateTimeLeft = UPDATE_FPS_INTERVAL;
        m_RenderTimeLeft = UPDATE_FPS_INTERVAL;
        // Baselines for the render-rate deltas; without them the first Update would count every
        // frame rendered since startup.
        m_RenderedFrameCountLast = Time.renderedFrameCount;
        m_RenderTimeLast = Time.realtimeSinceStartup;
        m_CurTime = Time.realtimeSinceStartup;
    }
    // Update is called once per frame
    void Update()
    {
        // Counts scaled time, so while timeScale is 0 this window does not advance and updateFPS
        // keeps its last value.
        m_UpdateTimeLeft -= Time.deltaTime;
        // deltaTime is scaled, so timeScale / deltaTime is the real frame rate. At timeScale 0.5
        // and deltaTime 0.01 this gives 50. Paused frames (deltaTime 0) are left out of the mean.
        if (Time.deltaTime > 0)
        {
            m_UpdateFPSTotal += Time.timeScale / Time.deltaTime;
            m_UpdateFrameTotal++;
        }
        // After each half second of scaled time the mean is published and the accumulators start
        // again from zero.
        if (m_UpdateTimeLeft <= 0.0)
        {
            m_UpdateFPS = m_UpdateFPSTotal / m_UpdateFrameTotal;
            m_UpdateTimeLeft = UPDATE_FPS_INTERVAL;
            m_UpdateFPSTotal = 0.0f;
            m_UpdateFrameTotal = 0;
        }
        // Counts unscaled time, so the render window keeps closing while the game is paused.
        m_RenderTimeLeft -= Time.unscaledDeltaTime;
        // Adds this frame's rate, which is the frames rendered since the last Update divided by
        // the real seconds elapsed; one frame over 0.02 s adds 50.
        m_RenderFPSTotal += (Time.renderedFrameCount - m_RenderedFrameCountLast) / (Time.realtimeSinceStartup - m_RenderTimeLast);
        m_RenderFrameTotal += (Time.renderedFrameCount - m_RenderedFrameCountLast);
        m_RenderTimeLast = Time.realtimeSinceStartup;
        m_RenderedFrameCountLast = Time.renderedFrameCount;
        if (m_RenderTimeLeft <= 0.0)
        {
            // Divides the summed rates by the summed frame count; at one frame per 0.02 s, 25
            // Updates give 25 × 50 / 25 = 50.
            m_RenderFPS = m_RenderFPSTotal / m_RenderFrameTotal;
            m_RenderTimeLeft = UPDATE_FPS_INTERVAL;
            m_RenderFPSTotal = 0.0f;
            m_RenderFrameTotal = 0;
            m_RenderedFrameCountLast = Time.renderedFrameCount;
            m_RenderTimeLast = Time.realtimeSinceStartup;
            // m_fpsTest must be assigned, because it is called each time a render window closes.
            m_fpsTest.UpdateFPS();
        }

        m_CurTime = Time.realtimeSinceStartup;
    }
}
