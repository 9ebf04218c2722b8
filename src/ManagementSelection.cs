/*
 * Popup for picking the card that goes into one manager slot. Open records the slot's position and
 * type, reloads the card list filtered to that position and preselects the card already in the
 * slot. Picking a card copies it into the base panel along with its stats, skills and cool time.
 * The select button sends a CS_UpdateManager holding the whole manager card array, with this
 * slot's handle replaced, or set to 0 to unselect. OnRecvChangeManagerMsg closes the popup once
 * the server answers, and closing waits for the tween to end before unlocking MainBackground and
 * unloading the subscene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 매니저 카드 선택창.
/// </summary>
public class ManagementSelection : SimpleComeOutBehaviour
{
    public MainBackground MainBackground {
        get; set;

    }
    //리스트
    public CardManagePopupUI m_CardManagePopupUI;
    public CardListUI m_CardListUI;

    //정보
    public CardListUIContentCopy m_BaseContent;
    public GameObject m_BaseNoticeBarObj;
    public ManagerStatCtrls m_BaseStatCtrls;

    public SkillInfoBehaviour m_ActiveSkillInfo;
    public SkillInfoBehaviour m_PassiveSkillInfo;
    public UILabel m_ActiveSkillCoolTimeLabel;

    //선택
    public UIButton m_SelectionBtn;

    /// <summary>
    /// Card in the slot as of Open or the last server reply, or null when the slot is empty. It is
    /// used to tell a replacement from an unselect.
    /// </summary>
    InvenCard m_CurSelMnCard = null;
    eChPosition m_Position = eChPosition.NONE;
    eManagerType m_Type = eManagerType.MAIN;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void Start()
    {
        base.Start();

        m_CardListUI.OnClickContentFunc = OnSelectListContentAsBase;
    }

    public override void setOpen()
    {
        // 백버튼으로 팝업을 닫지 않도록 잠시 Lock 을 걸어준다.
        MainBackground.isLock = true;

        // Both open and close hook the tween's end, so Deregister runs after the animation rather
        // than right away.
        GetComponent<TweenPosition>().onFinished = delegate(UITweener tween) {
            this.Deregister();
        };

        base.setOpen();
    }

    public override void setClose()
    {
        GetComponent<TweenPosition>().onFinished = delegate(UITweener tween) {
            this.Deregister();

            // Subscene AppBackButtonManager 에서도 Lock 미리 건에, 뒤로가기시 2개의 팝업이 닫히지 않도록 설정해주자.
            MainBackground.isLock = false;

            // manager 팝업이 닫히는걸 팝업이 닫히는 Animation 이 모두 Play 된 다음에 해주도록 변경.
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MANAGEMENT_SELECTION);
        };

        base.setClose();
    }

    // 매니저 카드 선택창을 여는 역할.
    // 해당 슬롯인 '선쇼|주쇼|선트|주트|선스|주스' 타입의 카드만 필터링하도록 한다.
    public void Open(eChPosition pos, eManagerType type)
    {
        MenuMain.instance.SetPopupMenuUnShow(true);

        gameObject.SetActive(true);
        Clear(true);

        // On the first open, Start builds the list; later opens reload it with LoadFromInven
        // instead.
        if (!m_CardListUI.IsStarted) {
            m_CardListUI.Start();
        } else {
            m_CardListUI.LoadFromInven(true);
        }

        m_Position = pos;
        m_Type = type;

        // 'All' 을 체크해제한 뒤, 이번에 선택된 것만 필터에서 체크되도록 설정.
        m_CardListUI.GetFilterBtn(CardListUI.eFilterCategory.All).startsChecked = false;
        m_CardListUI.SetAllEnableFilterBtn(false);
        m_CardListUI.FilterChPosition(pos);

        // If the slot already holds a card, that card is preselected as the base.
        m_CurSelMnCard = m_CardListUI.CheckManager(pos, type);
        if (m_CurSelMnCard != null) {
            OnSelectCardAsBase(m_CurSelMnCard);
        }

        setOpen();
    }

    // isInit : CopyObj 를 Instantiate 하지 않은 초기화를 할 때 true.
    void Clear(bool isInit = false)
    {
        //기본 카드
        m_BaseContent.Clear(true);
        m_BaseNoticeBarObj.SetActive(true);
        m_BaseStatCtrls.gameObject.SetActive(false);

        //스킬
        m_ActiveSkillInfo.SetSkill(null, 0, 0);
        m_PassiveSkillInfo.SetSkill(null, 0, 0);
        m_ActiveSkillCoolTimeLabel.text = string.Empty;

        //선택
        m_SelectionBtn.SetEnableWithLabel(false, isInit);
    }

    void OnSelectListContentAsBase(CardListUIContent listContent)
    {
        OnSelectCardAsBase(listContent.CardInfo);
    }

    void OnSelectCardAsBase(InvenCard card)
    {
        // Reselecting the current base does nothing. A card marked used but not deployed is
        // ignored, and a deployed card is ignored unless it is m_CurSelMnCard.
        if (card == m_BaseContent.CardInfo) {
            return;
        }

        if (card.CardListRenderData.IsUsed == true && card.CardListRenderData.IsDeployed == false) {
            return;
        }

        if (card.CardListRenderData.IsDeployed == true && m_CurSelMnCard != card) {
            return;
        }

        // 실제 착용중일땐, '해제' 버튼으로 바뀔 수 있도록 수정.
        if (card.CardListRenderData.IsDeployed == true) {
            m_BaseContent.Clear();
            m_SelectionBtn.GetComponentInChildren<UILabel>().text = DBManager.Instance.GetText("ui_n_sc_unselect");
            m_SelectionBtn.SetEnableWithLabel(true, false);
        } else {
            // The base panel is cleared here only when it is not showing the slot's current card.
            if (m_BaseContent.CardInfo != m_CurSelMnCard) {
                m_BaseContent.Clear();
            }
            m_SelectionBtn.GetComponentInChildren<UILabel>().text = DBManager.Instance.GetText("ui_n_sc_select");
            m_SelectionBtn.SetEnableWithLabel(true, false);
        }

        m_BaseContent.Copy(card);
        card.CardListRenderData.IsUsed = true;
        PrintBase(card);

        CSoundManager.Instance.PlayCharIdleSound(card.ID, false);

        if (TutorialManager.CreateInstance) {
            if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MANAGER12)) {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    void PrintBase(InvenCard cardInfo)
    {
        m_BaseNoticeBarObj.SetActive(false);
        m_BaseStatCtrls.gameObject.SetActive(true);

        m_BaseStatCtrls.Print(cardInfo);

        Skill skill = null;

        skill = SingletonBehaviour<DBManager>.Instance.GetSkill(cardInfo.CharInfo.Skill_Main_ID);
        m_ActiveSkillInfo.SetSkill(skill, cardInfo.Lv, 1, (int)cardInfo.MainSkLv);

        skill = SingletonBehaviour<DBManager>.Instance.GetSkill(cardInfo.CharInfo.Skill_Talant_ID1);
        m_PassiveSkillInfo.SetSkill(skill, cardInfo.Lv, cardInfo.ManagerPassiveSkLv);

        // The cooldown is computed from the active skill.
        int coolTime = NumValCalculator.CalcSkillCoolTime(SingletonBehaviour<DBManager>.Instance.GetSkill(cardInfo.CharInfo.Skill_Main_ID), 1);
        // A cool time of 0 or less leaves the label empty; otherwise the formatted time is
        // prefixed with @.
        m_ActiveSkillCoolTimeLabel.text = coolTime > 0 ? string.Format("@{0}", UIUtil.ConvertToCoolTimeStr(coolTime)) : string.Empty;
    }

    void OnClickBaseContent(GameObject baseContentObj)
    {
        CardListUIContentCopy baseContent = baseContentObj.GetComponent<CardListUIContentCopy>();
        if (baseContent.CardInfo == null) {
            return;
        }

        // The popup's unselect action is routed to UnselectBase.
        m_CardManagePopupUI.Open(baseContent.CardInfo, DBManager.Instance.GetText("ui_ch_button_unselect"), UnselectBase, true);
    }

    void UnselectBase()
    {
        // If the base shows the slot's current card, the player is asked to empty the slot. If it
        // shows another card, the base reverts to the slot's card. With an empty slot, the panel
        // is just cleared.
        if (m_CurSelMnCard != null) {
            if (m_BaseContent.CardInfo == m_CurSelMnCard) {
                OpenMsgBox(true);
            } else {
                OnSelectCardAsBase(m_CurSelMnCard);
            }
        } else {
            Clear();
        }
    }

    void OnClickSelectBtn()
    {
        // 선택하려는 카드가 이미 해당 슬롯에 배치되어 있으면 에러 출력.
        List<InvenCard> cards = Singleton<ManagementManager>.Instance.GetFullCards(m_Position, m_Type);
        // A card is rejected when its Ch_Number matches any card GetFullCards returns for this
        // slot, even if it is a different copy.
        foreach (InvenCard card in cards) {
            if (card.CharInfo.Ch_Number == m_BaseContent.CardInfo.CharInfo.Ch_Number) {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_management_equip_error_title", "ui_management_equip_error");
                return;
            }
        }

        if (m_CurSelMnCard != null) {
            // With an occupied slot the player confirms first, as an unselect when the base is the
            // slot's own card and as a replacement otherwise. An empty slot sends at once.
            OpenMsgBox(m_BaseContent.CardInfo == m_CurSelMnCard);
        }
        else {
            SendChangeManagerMsg(false);

            if (TutorialManager.CreateInstance) {
                if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MANAGER13)) {
                    SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
                }
            }
        }
    }

    private void OpenMsgBox(bool bUnselect)
    {
        MsgBoxManager.Instance.MsgBoxChangeManager.Open(delegate() { SendChangeManagerMsg(bUnselect); }, m_Position, bUnselect);
    }

    void OnClickPrevSceneBtn()
    {
        setClose();
    }

    void SendChangeManagerMsg(bool bUnselect)
    {
        // The insert check applies only when placing a card; an unselect skips it.
        if (bUnselect == false && Singleton<ManagementManager>.Instance.IsValidInsertManager(m_BaseContent.CardInfo) == false) {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_management_equip_error_title", "ui_management_equip_error");
            return;
        }

        // The button stays disabled until the server reply closes the popup, so no second request
        // can be sent meanwhile.
        m_SelectionBtn.SetEnableWithLabel(false, false);

        CS_UpdateManager sendMsg = new CS_UpdateManager();
        // ToServerData fills manager_card with the current slot handles. Only this slot's entry is
        // then overwritten, and an unselect writes 0.
        Singleton<ManagementManager>.Instance.ToServerData(out sendMsg.manager_card);

        // Main slots take the first half of manager_card and sub slots the second half, in order
        // from SP. Example: 6 entries, position SP+1 as SUB gives index 1+3=4.
        int slotInx = (int)m_Position - (int)eChPosition.SP + (m_Type == eManagerType.SUB ? sendMsg.manager_card.Length / 2 : 0);
        sendMsg.manager_card[slotInx] = (bUnselect == true) ? 0 : m_BaseContent.CardInfo.Handle;

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
    }

    public void OnRecvChangeManagerMsg()
    {
        // 팝업이 닫히며 버튼 상태를 갱신해준다.
        m_CurSelMnCard = m_CardListUI.CheckManager(m_Position, m_Type);
        setClose();
    }

    // Back Button 클릭 시 호출되는 함수
    // Subscene AppBackButtonManager 에 등록하여 사용한다.
    public void AppBackButtonClick()
    {
        OnClickPrevSceneBtn();
    }
}

public static class ManagementSelectionExt
{
    public static void OpenSafe(this ManagementSelection selection, eChPosition pos, eManagerType type)
    {
        // 디폴트 값에 변경값 넣어주기
        if (selection != null) {
            selection.Open(pos, type);
        } else if (ManagementMain.Instance != null) {
            SubScene_ManagementSelection.OpenFunc = delegate(ManagementSelection s) {
                s.Open(pos, type);
            };

            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MANAGEMENT_SELECTION, ManagementMain.Instance.transform);
        }
    }
}
