/*
 * Runs one gacha tab, either the rare tab or the friend-point tab. It fills the banner slots from
 * the current event and updates an event-end countdown on every fixed step. It also replays a
 * button tween in a loop and turns pull clicks into CS_Gacha requests sent through NetworkManager.
 * OnEnable sets up the single-pull and ten-pull layouts and picks ticket or cash payment from the
 * player's ticket count. A click may first show a yes/no warning, then must pass CheckGachaStart
 * and the lodge-limit box before a request is sent. Awake also fills two static lists of voice
 * callbacks, once for all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaSceneTab : MonoBehaviour
{
    public enum eTabType
    {
        RARE = 0,
        FRIEND
    }

    /// <summary>
    /// Cash price of one rare pull. CheckGachaStart multiplies it by the pull count, so a ten-pull
    /// needs 300, and the layouts display the same figures.
    /// </summary>
    public const int GachaCashCost = 30;
    /// <summary>
    /// Friend-point price per pull; a ten-pull therefore needs 2000 FP.
    /// </summary>
    public const int GachaFPCost = 200;
    public const int GachaFullSavedPoint = 110;

    public eTabType m_TabType;
    public eChElement m_TabColor;
    public UITweener m_BtnsTw;
    public List<UISpriteAnimationInstant> m_BtnShineEffs;
    public InfiniteScrollBehaviour m_BannerScorll;
    public List<GachaBanner> m_BannerList;
    public List<UISprite> m_SpotOnList;
    public RareGacha1Layout m_Gacha1;
    public RareGacha10Layout m_Gacha10;
    public UISlider m_SliderTime;
    public UILabel m_SliderTimeLabel;

    /// <summary>
    /// Payment flags set in OnEnable. They choose the request type in OnConfirmGo1 and let
    /// CheckGachaStart skip the balance check for a single pull.
    /// </summary>
    bool m_IsUsingTicket;
    bool m_IsUsingMileage;

    GachaEvent m_GachaInfo;
    /// <summary>
    /// Setting the event refills the banners at once, so m_BannerList must already be wired.
    /// </summary>
    public GachaEvent GachaInfo { get { return m_GachaInfo; } set { m_GachaInfo = value; RefreshGachaInfo(); } }

    /// <summary>
    /// Shared by every instance and filled only by the first Awake that finds it empty. Each entry
    /// plays one voice line for the character id it is given.
    /// </summary>
    static List<Action<int>> m_PlayPlayerVoiceFuncList = new List<Action<int>>();
    public static List<Action<int>> PlayPlayerVoiceFuncList { get { return m_PlayPlayerVoiceFuncList; } }

    static List<Action<int>> m_PlayManagerVoiceFuncList = new List<Action<int>>();
    public static List<Action<int>> PlayManagerVoiceFuncList { get { return m_PlayManagerVoiceFuncList; } }

    void Awake()
    {
        m_BtnsTw.onFinished = delegate(UITweener tween) {
            foreach (UISpriteAnimationInstant inst in m_BtnShineEffs)
                inst.Reset();
            InvokeStartMoveBtns();
        };

        if (m_BannerScorll != null)
            m_BannerScorll.OnScrolledFunc = OnBannerFocusOn;

        // Layout by index: 0-2 are battle sounds 1-3, 3-5 win 1-3, 6-7 skill 1-2, 8-9 lose 1-2,
        // ten entries in all.
        if (m_PlayPlayerVoiceFuncList.Count == 0)
        {
            for (int i = 0; i < 3; ++i)
            {
                // A per-iteration copy makes each lambda keep its own 1-based number instead of
                // sharing the loop variable.
                int idx = i + 1;
                m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharBattleSound(id, idx); });
            }

            for (int i = 0; i < 3; ++i)
            {
                int idx = i + 1;
                m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharWinSound(id, idx); });
            }

            for (int i = 0; i < 2; ++i)
            {
                int idx = i + 1;
                m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharSkillSound(id, idx); });
            }

            for (int i = 0; i < 2; ++i)
            {
                int idx = i + 1;
                m_PlayPlayerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharLoseSound(id, idx); });
            }
        }

        // Layout by index: 0-2 idle, 3-5 ready, 6-8 action, nine entries.
        if (m_PlayManagerVoiceFuncList.Count == 0)
        {
            for (int i = 0; i < 3; ++i)
            {
                int idx = i + 1;
                m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharIdleSound(id, idx); });
            }

            for (int i = 0; i < 3; ++i)
            {
                int idx = i + 1;
                m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharReadySound(id, idx); });
            }

            for (int i = 0; i < 3; ++i)
            {
                int idx = i + 1;
                m_PlayManagerVoiceFuncList.Add((int id) => { CSoundManager.Instance.PlayCharActionSound(id, idx); });
            }
        }

        // Seeds Unity's global random generator from elapsed milliseconds; OnEnable then uses it
        // to pick the starting banner.
        UnityEngine.Random.seed = (int)(Time.time * 1000);
    }

    /// <summary>
    /// The friend tab fills only slot 0, using the event manager id. The rare tab needs six slots
    /// in the order red, green, blue, yellow, violet, legend, each with a sprite name suffixed by
    /// the event key. With no event, the rare banners keep their old data.
    /// </summary>
    public void RefreshGachaInfo()
    {
        UpdateEndTime();

        if (m_TabType == eTabType.FRIEND)
            m_BannerList[0].SetData(eTabType.FRIEND, GachaScenePanel.GachaEventManagerID, "gachaBanner_FP_manager");
        else if (GachaInfo != null)
        {
            m_BannerList[0].SetData(eTabType.RARE, GachaInfo.Gacha_main_red, "gachaBanner_event_red" + GachaInfo.Key);
            m_BannerList[1].SetData(eTabType.RARE, GachaInfo.Gacha_main_green, "gachaBanner_event_green" + GachaInfo.Key);
            m_BannerList[2].SetData(eTabType.RARE, GachaInfo.Gacha_main_blue, "gachaBanner_event_blue" + GachaInfo.Key);
            m_BannerList[3].SetData(eTabType.RARE, GachaInfo.Gacha_main_yellow, "gachaBanner_event_yellow" + GachaInfo.Key);
            m_BannerList[4].SetData(eTabType.RARE, GachaInfo.Gacha_main_pupple, "gachaBanner_event_violet" + GachaInfo.Key);
            m_BannerList[5].SetData(eTabType.RARE, GachaInfo.Gacha_main_legend, "gachaBanner_event_legend" + GachaInfo.Key);
        }
    }

    void UpdateEndTime()
    {
        // Both widgets are optional. The slider shows the time left out of one week (604800
        // seconds).
        if (m_SliderTime != null && m_SliderTimeLabel != null)
        {
            UIUtil.SetRemainTime(m_SliderTime, GachaScenePanel.EventEndTime, 60 * 60 * 24 * 7, false);
            m_SliderTimeLabel.text = UIUtil.ConvertToRemainTimeForReset(GachaScenePanel.EventEndTime);
        }
    }

    void FixedUpdate()
    {
        UpdateEndTime();
    }

    /// <summary>
    /// Together with the tween's onFinished handler from Awake this forms a loop: play, finish,
    /// reset the shine effects, wait one second, play again.
    /// </summary>
    void InvokeStartMoveBtns()
    {
        m_BtnsTw.CancelInvoke();
        Invoke("StartMoveBtns", 1f);
    }

    void StartMoveBtns()
    {
        m_BtnsTw.CancelInvoke();
        // Plays forward, then Reset rewinds so the run starts from the beginning.
        m_BtnsTw.Play(true);
        m_BtnsTw.Reset();
    }

    void OnEnable()
    {
        // Values are copied before activation so the layouts' OnEnable reads this tab's settings.
        // The ten-pull layout takes only the type, not the colour.
        m_Gacha1.m_TabType = m_TabType;
        m_Gacha1.m_TabColor = m_TabColor;
        m_Gacha1.gameObject.SetActive(true);
        m_Gacha10.m_TabType = m_TabType;
        m_Gacha10.gameObject.SetActive(true);

        // Ticket mode whenever at least one ticket is held, otherwise cash; mileage stays off.
        // This is the same choice RareGacha1Layout makes when it is enabled.
        if (m_TabType == eTabType.RARE)
        {
            if (SingletonBehaviour<PlayerAssetManager>.Instance.GachaTicket > 0)
            {
                m_IsUsingTicket = true;
                m_IsUsingMileage = false;
            }
            else
            {
                m_IsUsingTicket = false;
                m_IsUsingMileage = false;
            }
        }
        else
            m_IsUsingTicket = false;

        InvokeStartMoveBtns();

        // Integer Random.Range excludes its upper bound, so the start index lies in [0, Count).
        if (m_BannerScorll != null)
            m_BannerScorll.Play(UnityEngine.Random.Range(0, m_BannerScorll.m_ObjList.Count));
    }

    /// <summary>
    /// Scroll callback that lights only the indicator matching the focused banner. An index outside
    /// the list turns every indicator off.
    /// </summary>
    void OnBannerFocusOn(int idx)
    {
        if (m_SpotOnList == null)
            return;

        for (int i = 0; i < m_SpotOnList.Count; ++i)
            m_SpotOnList[i].gameObject.SetActive(i == idx);
    }

    void OnClickLeftBtn()
    {
        m_BannerScorll.MovePrev();
    }

    void OnClickRightBtn()
    {
        m_BannerScorll.MoveNext();
    }

    void OnClickGo1Btn()
    {
        // The warning appears only when a rare single pull would spend cash: not in the tutorial,
        // with no ticket or mileage, and outside free time.
        if (!TutorialManager.CreateInstance && m_TabType == eTabType.RARE && !m_IsUsingTicket && !m_IsUsingMileage && !GachaScenePanel.IsFreeGachaTime)
            MsgBoxManager.Instance.MsgBoxYN.Open(OnConfirmGo1, "ui_pull_rare_warning_title", "ui_pull_rare_warning");
        else
            OnConfirmGo1();
    }

    void OnConfirmGo1()
    {
        if (!CheckGachaStart(1))
            return;
        
        // Returns true when it opened the limit box, and that stops the request.
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
            return;

        CS_Gacha req = new CS_Gacha();
        // Rare priority: tutorial forces CASH, then free time, mileage, ticket, and finally cash.
        // Friend tab: FREEFP during friend free time, otherwise FP.
        req.type = m_TabType == eTabType.RARE ? // 가챠 종류.
            (TutorialManager.CreateInstance ? (int)CS_Gacha.Type.CASH : GachaScenePanel.IsFreeGachaTime ? (int)CS_Gacha.Type.FREE : m_IsUsingMileage ? (int)CS_Gacha.Type.MILEAGE : m_IsUsingTicket ? (int)CS_Gacha.Type.TICKET : (int)CS_Gacha.Type.CASH) : GachaScenePanel.IsFreeFriendGachaTime ? (int)CS_Gacha.Type.FREEFP : (int)CS_Gacha.Type.FP;
        req.color = (int)m_TabColor;
        req.count = 1;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    void OnClickGo10Btn()
    {
        // Every rare ten-pull asks for confirmation. A ten-pull is always sent as CASH or FP,
        // never as a ticket or free pull.
        if (m_TabType == eTabType.RARE)
            MsgBoxManager.Instance.MsgBoxYN.Open(OnConfirmGo10, "ui_pull_rare_warning_title", "ui_pull_rare_warning");
        else
            OnConfirmGo10();
    }

    void OnConfirmGo10()
    {
        if (!CheckGachaStart(10))
            return;

        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
            return;

        CS_Gacha req = new CS_Gacha();
        req.type = m_TabType == eTabType.RARE ? (int)CS_Gacha.Type.CASH : (int)CS_Gacha.Type.FP;
        req.color = (int)m_TabColor;
        req.count = 10;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    /// <summary>
    /// A single pull paid by ticket, mileage or free time passes with no balance check. Otherwise
    /// the tab's own currency is required: cash 30×count or FP 200×count, with the other currency
    /// at zero. FP is checked first and a shortfall reports code 3; a cash shortfall reports code
    /// 2. For example, a friend ten-pull with 1500 FP needs 2000 and fails with 3.
    /// </summary>
    bool CheckGachaStart(int count)
    {
        if (m_IsUsingTicket || m_IsUsingMileage || (m_TabType == eTabType.RARE && GachaScenePanel.IsFreeGachaTime || m_TabType == eTabType.FRIEND && GachaScenePanel.IsFreeFriendGachaTime))
        {
            if (count == 1)
                return true;
        }

        int reqValue = (m_TabType == eTabType.RARE) ? GachaCashCost * count : 0;
        int reqFriend = (m_TabType == eTabType.FRIEND) ? GachaFPCost * count : 0;

        if (SingletonBehaviour<PlayerAssetManager>.Instance.FP < reqFriend)
        {
            GachaScenePanel.Instance.OnRecvGachaFail(3);
            return false;
        }
        else if (SingletonBehaviour<PlayerAssetManager>.Instance.Cash < reqValue)
        {
            GachaScenePanel.Instance.OnRecvGachaFail(2);
            return false;
        }

        return true;
    }

    void OnClickCardListBtn()
    {
        if (GachaInfo != null)
        	GachaScenePanel.Instance.m_MsgBoxCardList.Open(GachaInfo);
    }
    
    void OnClickCharForumBtn()
    {
        if (m_TabType == eTabType.RARE)
        {
            // Rare tab opens the character of the banner currently focused; the friend tab opens
            // the event manager character looked up through DBManager.
            if (m_BannerScorll != null && MsgBoxManager.Instance != null)
                MsgBoxManager.Instance.CharForumPopup.Open(true, m_BannerList[m_BannerScorll.CurIdx].CharInfo.Ch_ID);
        }
        else
        {
            if (MsgBoxManager.Instance != null)
                MsgBoxManager.Instance.CharForumPopup.Open(true, SingletonBehaviour<DBManager>.Instance.GetCharacter(GachaScenePanel.GachaEventManagerID).Ch_ID);
        }
    }
}
