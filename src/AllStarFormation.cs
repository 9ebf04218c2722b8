/*
 * Runs the formation screen used to create or join an all-star room. A side card list supplies the
 * chosen card, and formation cells, found as children named position plus index such as "FW0",
 * show cards, focus, lock and ace marks. Setting CurState to CREATE or JOIN refreshes the title,
 * notice and back button, and in JOIN it starts a 20-second countdown. Load and SetMatchAndFriend
 * (or EnterRoomInfo) must run before CurState is set, because OnChangeState reads m_MatchInfo. In
 * CREATE, a card placed on a focused cell becomes the ace and the edited formation goes to the
 * team formation view. In JOIN, the card is sent for the reserved slot, and a success reply or the
 * end of the countdown leaves the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllStarFormation : MonoBehaviour
{
    public CardListUI m_CardListUI;
    public CardManagePopupUI m_CardManagePopupUI;
    public GameObject m_FormationParentObj;
    public FormationFriendUIContent m_FriendContent;
    public UIButton m_PrevSceneBtn;

    public UILabel m_TitleLabel;
    public UILabel m_NoticeBoxLabel;
    public GameObject m_RemainTimeObj;
    public UILabel m_RemainTimeLabel;

    public enum AllStarFormationState
    {
        NONE,
        CREATE,
        JOIN,
    }
    /// <summary>
    /// Stays NONE until a panel assigns CREATE or JOIN through CurState.
    /// </summary>
    private AllStarFormationState m_State = AllStarFormationState.NONE;
    public AllStarFormationState CurState
    {
        get
        {
            return m_State;
        }
        // Every assignment runs OnChangeState, even one that repeats the current value, so setting
        // JOIN again starts another countdown coroutine.
        set
        {
            m_State = value;
            OnChangeState();
        }
    }

    /// <summary>
    /// List entry picked last. OnSelectCardConfirm and OnClickContent read it, and it is cleared on
    /// enable and by FormationFocusOff.
    /// </summary>
    private CardListUIContent m_CurSelCardListContent = null;
    private SC_EnterRoom m_EnterRoomInfo = null;
    public SC_EnterRoom EnterRoomInfo
    {
        get
        {
            return m_EnterRoomInfo;
        }
        // A room reply loads match and friend data. When the server reserved a slot for this
        // player (index not -1), the setter also registers for join replies and focuses and locks
        // the screen to that single cell. Assigning null only clears the field, as OnDisable does.
        set
        {
            m_EnterRoomInfo = value;
            if(value != null)
            {
                SetMatchAndFriend(value.match_id, value.raid_level, value.hero_open == 1);
                if(value.my_reservation_index != -1)
                {
                    SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ALLSTAR_JOIN, this);
                    SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ALLSTAR_JOIN_FAIL, this);

                    eChPosition joinPos;
                    int joinPosIdx;
                    // Splits the server's slot index into a position and an index within that
                    // position, which is the form the cell names use.
                    TeamFormation.ToFormationPosIdxFromServerIdx((byte)value.my_reservation_index, out joinPos, out joinPosIdx);
                    FormationFocusOn(joinPos, joinPosIdx);
                    LockAllFormationsExcludeFocused();
                }
            }
        }
    }

    /// <summary>
    /// Load replaces this with the caller's object, so edits made by the player go into that same
    /// object.
    /// </summary>
    private TeamFormation m_TeamFormationInfo = new TeamFormation();    //contains formation changed to apply
    /// <summary>
    /// Seconds left in the JOIN countdown; it is zeroed on disable so a stopped countdown doesn't
    /// carry over.
    /// </summary>
    private float m_RemainTimeSec = 0f;

    private FriendInfo m_FriendInfo;
    private RMatch m_MatchInfo;


    /// <summary>
    /// After the list is re-sorted, filled cells and the friend cell reprint their value for the
    /// new sort category; empty cells are skipped.
    /// </summary>
    private void OnListUISorted(CardListUI.eSortCategory category)
    {
        FormationUIContent[] formationList = m_FormationParentObj.GetComponentsInChildren<FormationUIContent>();
        foreach(FormationUIContent content in formationList)
        {
            if(content.CardInfo != null)
            {
                content.PrintCategory(m_CardListUI.SortCategory);
            }
        }

        m_FriendContent.PrintCategory(m_CardListUI.SortCategory);
    }

    /// <summary>
    /// Hooks the list callbacks and hides manager cards. If the MN filter was on, the list switches
    /// to All before that filter button is disabled, so no hidden filter stays active.
    /// </summary>
    void OnEnable()
    {
        m_CardListUI.OnClickContentFunc = OnClickListContent;
        m_CardListUI.OnSortFunc = OnListUISorted;
        
        m_CardListUI.IsExcludeManager = true;
        if (m_CardListUI.GetFilterBtn(CardListUI.eFilterCategory.MN).isChecked)
        {
            m_CardListUI.CheckFilterBtn(CardListUI.eFilterCategory.All);
        }
        m_CardListUI.SetEnableFilterBtn(false, CardListUI.eFilterCategory.MN);

        m_CurSelCardListContent = null;
    }

    /// <summary>
    /// Undoes what opening set up: it drops the join handlers, stops the countdown, clears focus
    /// and locks, closes the popup, unchecks the list and clears the room reply and friend card.
    /// </summary>
    void OnDisable()
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ALLSTAR_JOIN, this);
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ALLSTAR_JOIN_FAIL, this);

        StopAllCoroutines();
        m_RemainTimeSec = 0f;

        FormationFocusOff();
        if (m_CardManagePopupUI.IsOpened)
        {
            m_CardManagePopupUI.Close(false, true);
        }
        m_CardListUI.UncheckAll();
        EnterRoomInfo = null;
        m_FriendContent.CardInfo = null;
    }

    void OnChangeState()
    {
        m_PrevSceneBtn.gameObject.SetActive(CurState != AllStarFormationState.CREATE);
        
        // Title reads "match name/mode", with the mode text picked by CREATE or not.
        m_TitleLabel.text = string.Format("{0}/{1}", 
            SingletonBehaviour<DBManager>.Instance.GetText(m_MatchInfo.match_na_id_Symbol),
            SingletonBehaviour<DBManager>.Instance.GetText(CurState == AllStarFormationState.CREATE ? "ui_rmatch_team_maker" : "ui_rmatch_team_enter")
        );
        m_NoticeBoxLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(CurState == AllStarFormationState.CREATE ? "ui_rmatch_ace_deploy" : "ui_rmatch_position_deploy");

        m_RemainTimeObj.SetActive(CurState == AllStarFormationState.JOIN);
        // Reads activeSelf right after SetActive, so the countdown starts only in JOIN, at 20
        // seconds.
        if(m_RemainTimeObj.activeSelf)
        {
            m_RemainTimeSec = 20f;
            m_RemainTimeLabel.text = "20";
            StartCoroutine(UpdateRemainTimeRoutine());
        }
    }

    /// <summary>
    /// Counts down once per fixed step. For example, 0.3 s left minus a 0.02 s step is 0.28, which
    /// Ceil shows as 1. When the value drops to 0 or below, the label shows 0, BackBtnClick runs
    /// and the loop ends.
    /// </summary>
    IEnumerator UpdateRemainTimeRoutine()
    {
        while(m_RemainTimeSec > 0f)
        {
            yield return new WaitForFixedUpdate();
            m_RemainTimeSec -= Time.fixedDeltaTime;
            int sec = Mathf.Max((int)Mathf.Ceil(m_RemainTimeSec), 0);
            m_RemainTimeLabel.text = sec.ToString();

            if (sec == 0)
            {
                BackBtnClick();
                yield break;
            }
        }
    }

    /// <summary>
    /// Fills all ten cells (three each for FW, MF and DF, one for GK) without writing back, then
    /// marks the ace cell. Here isByPlayer is false, so the formation's stored ace isn't
    /// reassigned.
    /// </summary>
    public void Load(TeamFormation formInfo)
    {
        m_TeamFormationInfo = formInfo;

        LoadPos(formInfo, eChPosition.FW);
        LoadPos(formInfo, eChPosition.MF);
        LoadPos(formInfo, eChPosition.DF);
        LoadPos(formInfo, eChPosition.GK);

        SetAce(formInfo.AcePosition, formInfo.AceFormationIdx, true);
    }

    void LoadPos(TeamFormation formInfo, eChPosition pos)
    {
        // GK has one cell; every other position has three (indexes 0 to 2).
        for (int i = 0; i < (pos == eChPosition.GK ? 1 : 3); ++i)
        {
            SetCardInFormation(formInfo.GetCard(pos, i), pos, i);
        }
    }

    public void SetMatchAndFriend(int matchID, int raidLv, bool isHero)
    {
        // The match is fetched as RMatch and given the raid level before the virtual friend card
        // is built from it.
        m_MatchInfo = (SingletonBehaviour<DBManager>.Instance.GetGameMatch(matchID) as RMatch);
        m_MatchInfo.SetRaidLv(raidLv);

        // Builds the friend card with handle 0 and level raidLv, using the match's hero or its
        // supporter depending on isHero. The friend state is marked as a virtual hero or a virtual
        // normal card to match.
        InvenCard invenCard = new InvenCard(0, isHero ? m_MatchInfo.match_hero : m_MatchInfo.match_supporter, (ushort)raidLv, 0);
        m_FriendInfo = new FriendInfo((InvenCard)invenCard, isHero ? FriendInfo.FriendState.VIRTUAL_HERO : FriendInfo.FriendState.VIRTUAL_NORMAL);
        m_FriendContent.CardInfo = invenCard;
        m_FriendContent.IsHero = isHero;
    }

    void OnClickListContent(CardListUIContent listContent)
    {
        // Remembered for the confirm or placement step that follows the popup.
        m_CurSelCardListContent = listContent;
        if (CurState == AllStarFormationState.CREATE)
        {
            FormationFocusOnAvailablePos(listContent.CardInfo.CharInfo.Ch_Position);
            m_CardManagePopupUI.ResetPos(true);
            // CREATE opens the popup with an auto-deploy action; closing the popup clears focus
            // and the remembered card.
            m_CardManagePopupUI.Open(listContent.CardInfo, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_auto_deploy"), () => AutoDeployCard(listContent), true, () => FormationFocusOff());
        }
        else if (CurState == AllStarFormationState.JOIN)
        {
            m_CardManagePopupUI.ResetPos(false);
            // JOIN opens the popup with a select action that leads to a yes/no confirmation.
            m_CardManagePopupUI.Open(listContent.CardInfo, SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_select"), OnSelectCard);
        }
    }

    void OnSelectCard()
    {
        MsgBoxManager.Instance.MsgBoxYN_AllStar.Open(OnSelectCardConfirm, "ui_rmatch_player_select", "ui_rmatch_confirm");
    }

    void OnSelectCardConfirm()
    {
        // Sends a join only when a card is chosen, a room reply is held and a slot is reserved.
        // The reserved index goes back to the server as a byte.
        if(m_CurSelCardListContent != null && EnterRoomInfo != null && EnterRoomInfo.my_reservation_index != -1)
        {
            CS_AllStarJoin msg = new CS_AllStarJoin();
            msg.room_sid = EnterRoomInfo.room_sid;
            msg.card_sid = m_CurSelCardListContent.CardInfo.Handle;
            msg.reserved_join_pos = (byte)EnterRoomInfo.my_reservation_index;
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
        }
    }

    void OnRecv_SC_AllStarJoin(SC_AllStarJoin msg)
    {
        // A successful join just leaves this screen.
        MenuMain.instance.onGotoBack();
    }

    void OnRecv_SC_AllStarJoinFail(SC_AllStarJoinFail msg)
    {

    }

    /// <summary>
    /// Only JOIN does anything here: it sends a cancel for the room and goes back. In CREATE it
    /// returns without acting. The countdown end also calls this.
    /// </summary>
    void BackBtnClick()
    {
        if (CurState == AllStarFormationState.JOIN)
        {
            CS_AllStarJoinCancel msg = new CS_AllStarJoinCancel();
            msg.room_sid = EnterRoomInfo.room_sid;
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);

            MenuMain.instance.onGotoBack();
        }
    }

    void AutoDeployCard(CardListUIContent listContent)
    {
        eChPosition avaiPos;
        int avaiIdx;
        // Asks the formation for the first free slot that fits the card. NONE or -1 means there is
        // none, and nothing happens.
        m_TeamFormationInfo.GetFirstAvailablePosIdx(listContent.CardInfo.CharInfo, out avaiPos, out avaiIdx);
        if(avaiPos != eChPosition.NONE && avaiIdx != -1)
        {
            // Acts as a click on the found cell, for example "MF1", so auto-deploy follows the
            // same path as a manual drop.
            OnClickContent(m_FormationParentObj.transform.FindChild(avaiPos.ToString() + avaiIdx.ToString()).gameObject);
        }
    }

    void OnClickContent(GameObject formContentObj)
    {
        // Cell clicks are ignored outside CREATE.
        if(CurState != AllStarFormationState.CREATE)
        {
            return;
        }

        FormationUIContent formContent = formContentObj.GetComponent<FormationUIContent>();
        // Only focused cells take a card; placing one also makes it the ace and moves on to the
        // team formation view with the edited formation, opened for making the room.
        if (formContent != null && formContent.IsFocused)
        {
            // Writes the card into m_TeamFormationInfo first, because SetAce then reads this
            // cell's card to store it as the ace.
            SetCardInFormation(m_CurSelCardListContent.CardInfo, formContent.m_Position, formContent.m_Index, true);
            SetAce(formContent.m_Position, formContent.m_Index, true, true);

            if (m_CardManagePopupUI.IsOpened)
            {
                m_CardManagePopupUI.Close(false, false);
            }
            FormationFocusOff();
            // The room panel closes before the team formation view opens with the match, friend
            // and edited formation.
            MenuMain.instance.AllStarRoomPanel.Close();
            MenuMain.instance.teamformationView.SetViewSafe(eCONTENT.ALLSTAR, eCHAPTER.ALLSTAR, null, m_MatchInfo, m_FriendInfo, m_TeamFormationInfo, true);
        }
    }

    /// <summary>
    /// Also clears the chosen card. Inactive cells are included, so no hidden cell keeps focus or a
    /// lock.
    /// </summary>
    void FormationFocusOff()
    {
        m_CurSelCardListContent = null;
        FormationUIContent[] formationList = m_FormationParentObj.GetComponentsInChildren<FormationUIContent>(true);
        foreach(FormationUIContent content in formationList)
        {
            content.IsFocused = false;
            content.IsLock = false;
        }
    }

    /// <summary>
    /// Only active cells are visited. Exactly the matching cell is focused and every other one is
    /// unfocused.
    /// </summary>
    public void FormationFocusOn(eChPosition pos, int idx)
    {
        FormationUIContent[] formationList = m_FormationParentObj.GetComponentsInChildren<FormationUIContent>();
        foreach(FormationUIContent content in formationList)
        {
            content.IsFocused = (content.m_Position == pos && content.m_Index == idx);
        }
    }

    /// <summary>
    /// Inactive cells are included, so every cell except the focused one ends up locked.
    /// </summary>
    void LockAllFormationsExcludeFocused()
    {
        FormationUIContent[] formationList = m_FormationParentObj.GetComponentsInChildren<FormationUIContent>(true);
        foreach (FormationUIContent content in formationList)
        {
            content.IsLock = !content.IsFocused;
        }
    }

    /// <summary>
    /// Marks every active cell as focused, so in CREATE any visible cell can take the selected
    /// card.
    /// </summary>
    void FormationFocusOnAvailablePos(eChPosition pos)
    {
        FormationUIContent[] formationList = m_FormationParentObj.GetComponentsInChildren<FormationUIContent>();
        foreach(FormationUIContent content in formationList)
        {
            content.IsFocused = true;
        }
    }

    /// <summary>
    /// Finds the cell by its name (position plus index) and prints the card with the current sort
    /// category. Only player placements write into m_TeamFormationInfo; Load passes false because
    /// the data already lives there.
    /// </summary>
    void SetCardInFormation(InvenCard card, eChPosition pos, int idx, bool isByPlayer = false)
    {
        FormationUIContent front = m_FormationParentObj.transform.FindChild(pos.ToString() + idx.ToString()).GetComponent<FormationUIContent>();
        front.CardInfo = card;
        front.PrintCategory(m_CardListUI.SortCategory);
        if(isByPlayer)
        {
            m_TeamFormationInfo.SetCard(card, pos, idx);
        }
    }

    /// <summary>
    /// NONE or -1 means there is no ace, and nothing is marked. The flag only sets the cell's mark;
    /// with isByPlayer, the cell's current card becomes the formation's ace.
    /// </summary>
    void SetAce(eChPosition pos, int idx, bool flag, bool isByPlayer = false)
    {
        if(pos == eChPosition.NONE || idx == -1)
        {
            return;
        }
        FormationUIContent content = m_FormationParentObj.transform.FindChild(pos.ToString() + idx.ToString()).GetComponent<FormationUIContent>();
        content.IsAce = flag;

        if(isByPlayer)
        {
            m_TeamFormationInfo.Ace = content.CardInfo;
        }
    }
}
