/*
 * Shows the all-star match button. Reset hides all controls and asks MatchManager for the player's
 * all-star room; OnRecvData then picks controls from two flags: a powerful enemy has appeared, and
 * a room already exists. While either flag is set, a countdown to the room's end time runs every
 * FixedUpdate; at zero it clears the room and the enemy flag and calls OnRecvData to redraw.
 */
using System;
using UnityEngine;

public class MatchButtonInfoALLSTAR : MatchButtonInfo
{
    public GameObject m_AllCtrlsObj;
    public GameObject m_CanCreateRoomCtrlsObj;
    public GameObject m_CreatedRoomCtrlsObj;
    public GameObject m_HideIfMatchBtnOnCtrlsObj;

    public UISprite m_MainIcon;
    public UISpriteAnimation m_AllStarMainIconAni;

    public UILabel m_TimeLabel;
    public UILabel m_CurJoinCntLabel;
    public UILabel m_TeamCntValLabel;

    public UIButton m_MatchBtn;
    public GameObject m_MatchStartEffCtrlsObj;
    /// <summary>
    /// True in the game list; only then can the match button and start effect appear.
    /// </summary>
    public bool m_IsGameListInfo;

    public override void Reset()
    {
        m_AllCtrlsObj.SetActive(false);

        Singleton<MatchManager>.Instance.Send_CS_MyAllStar(OnRecvData);
    }

    public void OnRecvData()
    {
        m_AllCtrlsObj.SetActive(true);

        bool isAppearPowerfulEnemy = Singleton<FlagManager>.Instance.IsAppearPowerfulEnemy;
        bool isCreatedRoom = Singleton<MatchManager>.Instance.MyAllStarRoomInfo.IsExist;

        bool isShowIconAni = isAppearPowerfulEnemy || isCreatedRoom;
        m_MainIcon.gameObject.SetActive(!isShowIconAni);
        m_AllStarMainIconAni.gameObject.SetActive(isShowIconAni);
        if (isShowIconAni == true)
        {
            m_AllStarMainIconAni.Reset();
        }

        // The create-room hint shows only when an enemy has appeared and no room exists yet; its
        // alpha tween restarts each time.
        m_CanCreateRoomCtrlsObj.SetActive(isAppearPowerfulEnemy && !isCreatedRoom);
        if (m_CanCreateRoomCtrlsObj.activeSelf == true)
        {
            TweenAlpha tween = m_CanCreateRoomCtrlsObj.GetComponent<TweenAlpha>();
            tween.Play(true);
            tween.Reset();
        }

        m_CreatedRoomCtrlsObj.SetActive(isCreatedRoom);

        m_TimeLabel.gameObject.SetActive(isAppearPowerfulEnemy || isCreatedRoom);
        if (m_TimeLabel.gameObject.activeSelf == true)
        {
            UpdateTime();
        }

        if (isCreatedRoom == true)
        {
            m_CurJoinCntLabel.text = Singleton<MatchManager>.Instance.MyAllStarRoomInfo.JoinCnt.ToString();
            // Needs the game-list variant and at least 10 joined players; 9 joined keeps the
            // effect hidden.
            m_MatchStartEffCtrlsObj.SetActive(m_IsGameListInfo == true && 10 <= Singleton<MatchManager>.Instance.MyAllStarRoomInfo.JoinCnt);
            if (m_MatchStartEffCtrlsObj.activeSelf == true)
            {
                TweenAlpha tween = m_MatchStartEffCtrlsObj.GetComponent<TweenAlpha>();
                tween.Play(true);
                tween.Reset();
            }
        }

        m_TeamCntValLabel.text = Singleton<MatchManager>.Instance.OtherAllStarRoomCnt.ToString();

        m_MatchBtn.gameObject.SetActive(m_IsGameListInfo == true && (isAppearPowerfulEnemy == true || isCreatedRoom == true));
        // These controls are always the opposite of the match button.
        m_HideIfMatchBtnOnCtrlsObj.SetActive(m_MatchBtn.gameObject.activeSelf == false);
        if (m_MatchBtn.gameObject.activeSelf == true)
        {
            m_MatchBtn.GetComponentInChildren<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText((isCreatedRoom == true) ? "ui_rmatch_start" : "ui_rmatch_teamform");
        }
    }

    void FixedUpdate()
    {
        if (m_TimeLabel.gameObject.activeSelf == true)
        {
            UpdateTime();
        }
    }

    void UpdateTime()
    {        
        // Measured against local time; 1 h 5 m 3 s left shows as 1:05:03.
        TimeSpan calc = Singleton<MatchManager>.Instance.MyAllStarRoomInfo.EndTime - DateTime.Now;
        if (calc.TotalSeconds <= 0)
        {
            calc = TimeSpan.Zero;
            // Clearing both flags makes the OnRecvData call below hide the timer, so FixedUpdate
            // stops calling here.
            Singleton<MatchManager>.Instance.MyAllStarRoomInfo.Clear();
            Singleton<FlagManager>.Instance.ClearPowerfulEnemy();
            OnRecvData();
            return;
        }
        m_TimeLabel.text = string.Format("{0}:{1:d2}:{2:d2}", calc.Hours, calc.Minutes, calc.Seconds);
    }

    /// <summary>
    /// Forwards only when the current game list is the all-star list.
    /// </summary>
    void OnClickMatchBtn()
    {
        GameListALLSTAR list = MenuMain.instance.CurGameList as GameListALLSTAR;
        if (list != null)
        {
            list.OnClickMatchBtn();
        }
    }
}
