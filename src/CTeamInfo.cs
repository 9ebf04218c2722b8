/*
 * Shows and hides a team-info button and popup with position tweens, and refuses to show either
 * while a tutorial instance exists. Showing replays a tween from its start. Hiding the popup
 * disables its tween, snaps back to the tween's start position, and hides the situation popup
 * through PopupPanelManager.
 */
using UnityEngine;

public class CTeamInfo : MonoBehaviour 
{
    Transform m_transform;

    public TweenPosition m_TwPosTeamInfoBtnShow;
    public TweenPosition m_TwPosTeamInfoShow;

    void Awake()
    {
        m_transform = transform;
    }

    public bool ValidTeamInfo
    {
        get
        {
            if (TutorialManager.CreateInstance)
                return false;
            return true;
        }
    }

    public void ShowBtn(bool bShow)
    {        
        // Only showing is refused during a tutorial; hiding still proceeds, so both can always be
        // closed.
        if (!ValidTeamInfo)
        {
            if (bShow)
                return;
        }

        gameObject.SetActive(bShow);

        if (bShow)
        {
            m_TwPosTeamInfoBtnShow.Play(true);
            m_TwPosTeamInfoBtnShow.Reset();
        }         
    }

    public void ShowPopup(bool bShow)
    {
        if (!ValidTeamInfo)
        {
            if (bShow)
                return;
        }

        if (bShow)
        {
            m_TwPosTeamInfoShow.Play(true);
            m_TwPosTeamInfoShow.Reset();


            PopupPanelManager.Instance.ShowPresentSituationPopup(true);
        }
        else
        {
            m_TwPosTeamInfoShow.enabled = false;
            // Resetting to the tween's start makes the next show slide in from the same place.
            m_transform.localPosition = m_TwPosTeamInfoShow.from;

            PopupPanelManager.Instance.ShowPresentSituationPopup(false);
        }
    }
}
