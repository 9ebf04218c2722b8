/*
 * Shows and hides UI tab pages with tweened phase-in and phase-out, and can raise a screen cover
 * while the tweens run. The page that most recently started hiding is remembered on the page's
 * TabPageParent, or in a static field shared by all pages that have no parent. If a page is shown
 * while that remembered page is still fading out, the show is retried shortly afterwards, so the
 * old page finishes hiding first. InitCompo hides the object and attaches the parent before any
 * state change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TabPageBehaviour : MonoBehaviour
{
	[SerializeField]
	public GameObject m_ScreenCover;

    /// <summary>
    /// When set, the previous-page slot lives on this parent instead of in the static field.
    /// </summary>
    protected TabPageParent    m_RootPage = null;
	/// <summary>
	/// Shared by every page without a parent; calling InitCompo with no parent clears it.
	/// </summary>
	private static TabPageBehaviour m_PrevTabPage = null;

    public bool     IsPhaseOuting { get; private set; }

	public List<UITweener> m_TweenList = new List<UITweener>();


    void Activate()
    {
        OnStateChange(true);
    }

    public void InitCompo(TabPageParent parent = null)
    {
		gameObject.SetActive(false);

        if (parent != null)
        {
            m_RootPage = parent;
        }
        else
        {
            m_PrevTabPage = null;
        }
    }

    TabPageBehaviour GetPrevPage()
    {
        if (m_RootPage != null)
        {
            return m_RootPage.PrevPage;
        }
        else
        {
            return m_PrevTabPage;
        }
    }

    void SetPrevPage(TabPageBehaviour page)
    {
        if (m_RootPage != null)
        {
            m_RootPage.PrevPage = page;
        }
        else
        {
            m_PrevTabPage = page;
        }
    }

    public void OnStateChange(bool flag)
    {
        if (flag == false)
        {
            if (gameObject.activeSelf == false)
                return;

			if( m_ScreenCover != null )
				m_ScreenCover.gameObject.SetActive(true);

			// A page still recorded as hiding is switched off at once, and its OnDisable stops its
			// coroutines and clears its phase-out flag.
			if ( GetPrevPage() != null )
				GetPrevPage().gameObject.SetActive(false);
           
			// From here GetPrevPage returns this page, so the phase-out coroutine runs on this
			// page itself.
			SetPrevPage(this);
            IsPhaseOuting = true;

			GetPrevPage().StartCoroutine(PhaseOutRoutine());
        }
        else // flag true 일 때
        {
            if (gameObject.activeSelf == true)
                return;

            // While the recorded page is still fading out, activation waits one frame's time and
            // is rechecked through Activate until that page is gone.
            if (GetPrevPage() != null && GetPrevPage().gameObject.activeSelf == true && GetPrevPage().IsPhaseOuting)
            {
                Invoke("Activate", Time.deltaTime);
                return;
            }

			if (m_ScreenCover != null)
				m_ScreenCover.SetActive(true);

			gameObject.SetActive(true);

            SetPrevPage(null);

            // SetActive(true) does not make the page active in the hierarchy when an ancestor is
            // inactive, and coroutines cannot start then, so the page is switched back off.
            if (gameObject.activeInHierarchy == true)
                StartCoroutine(PhaseInRoutine());
            else
                gameObject.SetActive(false);
        }
    }

    protected virtual IEnumerator PhaseInRoutine()
    {
		foreach( UITweener tw in m_TweenList )
		{
			tw.Play(true);
			tw.Reset();
		}

		if( m_ScreenCover != null )
		{
			bool isIng = true;

			// Each pass waits one frame and repeats until every tween has disabled itself on
			// finishing; only then is the cover lowered.
			while( isIng )
			{
				yield return null;

				isIng = false;
				foreach( var tw in m_TweenList )
				{
					if( tw.enabled == true )
					{
						isIng = true;
						break;
					}
				}
			}
			m_ScreenCover.SetActive(false);
		}
    }

    protected virtual IEnumerator PhaseOutRoutine()
    {
		foreach( UITweener tw in m_TweenList )
		{
			tw.Play(false);
			tw.Reset();
		}

		bool isIng = true;
		
		while( isIng )
		{
			yield return null;
			
			isIng = false;
			foreach( var tw in m_TweenList )
			{
				if( tw.enabled == true )
				{
					isIng = true;
					break;
				}
			}
		}

		gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs both when a phase-out ends and when a page is cut off early; it clears the flag, lowers
    /// the cover and stops any running waits.
    /// </summary>
    void OnDisable()
    {
        if (IsPhaseOuting == true)
        {
            gameObject.SetActive(false);

            IsPhaseOuting = false;
        }

		if( m_ScreenCover != null )
		{
			m_ScreenCover.SetActive(false);
		}

		StopAllCoroutines();
    }
}
