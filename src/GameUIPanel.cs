/*
 * Base for the game's UI panels. Awake caches the parent canvas, rect transform and animator. Show
 * and Hide route to the overridable OnShow and OnHide. OnShow fills the linked texts and images
 * from the Chinese or English arrays, then sets the animator's "show" flag. A panel can remember
 * the panel it was opened from and return to it with Back.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIPanel : MonoBehaviour ,IGameUIPanel
{
    public Canvas m_Canvas;
    public Image[] m_images;
    public Sprite[] m_CNsprites;
    public Sprite[] m_ENsprites;

    protected GameUIPanel mPreviousPanel;

    public Text[] m_texts;
    public string[] m_CNtexts;
    public string[] m_ENtexts;

    protected Animator mAnimator;
    protected RectTransform mRectTrans;

    protected virtual void Awake() 
    {
        // The panel must sit directly under its Canvas object; if that parent has no Canvas,
        // m_Canvas is null and OnShow skips activating it.
        m_Canvas = transform.parent.GetComponent<Canvas>();
        mRectTrans = GetComponent<RectTransform>();
        mAnimator = GetComponent<Animator>();     
    }
    /// <summary>
    /// The arrays are parallel by index: each language array needs at least as many entries as
    /// m_texts or m_images, or the loop throws.
    /// </summary>
    void SetTextAndSprite() 
    {
        if (m_texts != null)
        {
            if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
            {
                for (int i = 0; i < m_texts.Length; i++)
                {
                    m_texts[i].text = m_CNtexts[i];
                }
            }
            else
            {
                for (int i = 0; i < m_texts.Length; i++)
                {
                    m_texts[i].text = m_ENtexts[i];
                }
            }
        }
        if (m_images != null)
        {

            if (Localization.GetLanguage().Equals(Localization.LANGUAGE_SIMPLIFIED_CHINESE))
            {
                for (int i = 0; i < m_images.Length; i++)
                {
                    m_images[i].sprite = m_CNsprites[i];
                }
            }
            else
            {
                for (int i = 0; i < m_images.Length; i++)
                {
                    m_images[i].sprite = m_ENsprites[i];
                }
            }
        }
    }
    

    public Transform Panel
    {
        get { return transform; }
    }

    public void Show()
    {
        OnShow();
    }

    public void Hide()
    {
        OnHide();
    }
   

    public void SetLanguage(Text pText,string key) 
    {
        pText.text = Localization.GetText(key);
    }

    /// <summary>
    /// Reactivates the canvas and panel if they were off, and relocalizes on every show so a
    /// language change is picked up.
    /// </summary>
    protected virtual void OnShow()
    {
        if (m_Canvas != null && !m_Canvas.gameObject.activeInHierarchy)
        {
            m_Canvas.gameObject.SetActive(true);
        }

        if (mRectTrans == null)
        {
            mRectTrans = GetComponent<RectTransform>();
        }

        Panel.gameObject.SetActive(true);
        SetTextAndSprite();
        mAnimator.SetBool("show",true);
    }

    protected virtual void OnHide() 
    {        
        // Only the animator flag changes here; the GameObject stays active until SetActiveFalse is
        // called.
        mAnimator.SetBool("show",false);
    }

	public void Show(GameUIPanel pPrevious)
	{
        mPreviousPanel = pPrevious;
        // The stored panel is what Back and HelpUI reopen later; the show itself runs 0.2 s after
        // this call.
        Invoke("Show", 0.2f);
	}
   

	public void Back()
	{        
		// With no previous panel, Back only hides this one.
		if( mPreviousPanel != null ){
            mPreviousPanel.Show();
		}

        Hide();
	}

    public void SetActiveFalse() 
    {
        gameObject.SetActive(false);
    }
}
