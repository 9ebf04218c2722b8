/*
 * Shows a card shared in a chat message: level and name, thumbnail, four stat bars including
 * manager bonuses, and the specialised-skill slots. Tapping a filled slot opens a detail panel
 * whose grid lists the skill at each level; arrows and drag-snapping move the focused entry.
 * Open(false) closes the detail panel and the popup together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChatCardInfoPopup : MonoBehaviour
{
    public GameObject m_BackCover;
    public UILabel m_NameLabel;
    public UISprite m_CardIcon;
    public BasicStatDisplayBehaviour m_POWDisplayer;
    public BasicStatDisplayBehaviour m_TECDisplayer;
    public BasicStatDisplayBehaviour m_PHYDisplayer;
    public BasicStatDisplayBehaviour m_SPDDisplayer;

    public SpecializeSlotBehaviour m_SeletedSpecializeSlot;
    public List<SpecializeSlotBehaviour> m_SpecializeSlots;
    public GameObject m_CurSkObj;
    public List<GameObject> m_LeftRightArrowObjs;
    public UIDraggablePanel m_CurSkScrollPanel;
    public UIGrid m_CurSkGrid;
    public List<SkillInfoBehaviour> m_CurSkInfoList;
    private GameObject m_CurSkFocusedObj;

    private InvenCard m_Card;

    public InvenCard CardInfo
    {
        get
        {
            return m_Card;
        }
    }

    private void Start()
    {
        // Drag-finish snapping is hooked once, at Start.
        m_CurSkScrollPanel.onDragFinished = OnCurSkDragFinished;
    }

    //카드 정보 Open
    public void Open(bool flag, ChatMessage msg = null)
    {
        if (flag)
        {
            m_Card = msg.Card;
            m_BackCover.SetActive(true);
            gameObject.SetActive(true);

            // The level, formatted through ui_ch_level, goes in yellow brackets before the
            // character name.
            m_NameLabel.text = string.Format("[FEF26D][{0}][-] {1}", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), CardInfo.Lv), SingletonBehaviour<DBManager>.Instance.GetText(CardInfo.CharInfo.Ch_Name_ID_Symbol));
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CardIcon, CardInfo, false, null);

            // 스탯 그래프 렌더
            m_POWDisplayer.Display(
                CardInfo.POW, CardInfo.POWPlusCnt, CardInfo,
                new BasicStatDisplayBehaviour.StatCalculator(NumValCalculator.CalcPOW),
                Singleton<ManagementManager>.Instance.GetIncValueByManager(CardInfo, eSKEFFECT.SK_Eff_IncAllPow));

            m_TECDisplayer.Display(
                CardInfo.TEC, CardInfo.TECPlusCnt, CardInfo,
                new BasicStatDisplayBehaviour.StatCalculator(NumValCalculator.CalcTEC),
                Singleton<ManagementManager>.Instance.GetIncValueByManager(CardInfo, eSKEFFECT.SK_Eff_IncAllTec));

            m_PHYDisplayer.Display(
                CardInfo.PHY, CardInfo.PHYPlusCnt, CardInfo,
                new BasicStatDisplayBehaviour.StatCalculator(NumValCalculator.CalcPHY),
                Singleton<ManagementManager>.Instance.GetIncValueByManager(CardInfo, eSKEFFECT.SK_Eff_IncAllPhy));

            m_SPDDisplayer.Display(
                CardInfo.SPD, CardInfo.SPDPlusCnt, CardInfo,
                new BasicStatDisplayBehaviour.StatCalculator(NumValCalculator.CalcSPD),
                Singleton<ManagementManager>.Instance.GetIncValueByManager(CardInfo, eSKEFFECT.SK_Eff_IncAllSpd));

            // '특화 스킬' 슬롯 설정
            for (var index = 0; index < m_SpecializeSlots.Count; index++)
            {
                // The loop index is copied per iteration because a for-loop variable is shared by
                // all closures, which would otherwise all see the final count.
                int idx = index;
                m_SpecializeSlots[index].OnClickFunc = (slot) => OnClickSpecializeSlot(slot, idx);
            }

            // 스킬 렌더
            RenderSkill();
        }
        else
        {
            //창 닫을때 스킬 자세히 보여주는 창도 닫아 줌
            OnClickSubCloseBtn();
            m_BackCover.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private int GetCurSkFocusedObjIdx()
    {
        // Entries are named by their index, so the name parses to an int; -1 means nothing is
        // focused.
        return m_CurSkFocusedObj != null ? int.Parse(m_CurSkFocusedObj.name) : -1;
    }

    private void OnCurSkDragFinished()
    {
        var idx = GetCurSkFocusedObjIdx();
        // Snaps the grid after a drag, telling Adjust whether the focused entry is first (idx < 1)
        // or last.
        if (idx != -1)
            m_CurSkFocusedObj = m_CurSkGrid.Adjust(false,
                                                   new AdjustCriterionInfo(m_CurSkFocusedObj, 50f,
                                                                           idx < 1, idx + 1 >= m_CurSkInfoList.Count));
    }

    private void RenderSkill()
    {
        var card = CardInfo;
        int n = 0;

        // Slot n shows specialised skill n and its level with the card level.
        foreach (var slot in m_SpecializeSlots)
        {
            slot.SetData(card.GetSpecializedSkill(n),
                         card.GetSpecializeLv(n),
                         card.Lv);
            n++;
        }

        // 스킬 보기 화살표 연출
        foreach (var arrowObj in m_LeftRightArrowObjs)
        {
            // Every tweener under each arrow is restarted so the arrows animate whenever skills
            // are rendered.
            var tws = arrowObj.GetComponentsInChildren<UITweener>();
            foreach (var tw in tws)
            {
                tw.Play(true);
                tw.Reset();
            }
        }
    }

    private void OnCurSkLeftClick()
    {
        var idx = GetCurSkFocusedObjIdx();
        // Moves focus one entry left; at index 0 or with nothing focused it does nothing.
        if (idx > 0)
        {
            m_CurSkFocusedObj = m_CurSkInfoList[idx - 1].gameObject;
            m_CurSkGrid.SetFocus(m_CurSkFocusedObj);
        }
    }

    private void OnCurSkRightClick()
    {
        var idx = GetCurSkFocusedObjIdx();
        // Moves focus one entry right; with nothing focused or at the last entry it does nothing.
        if (idx != -1 && idx < m_CurSkInfoList.Count - 1)
        {
            m_CurSkFocusedObj = m_CurSkInfoList[idx + 1].gameObject;
            m_CurSkGrid.SetFocus(m_CurSkFocusedObj);
        }
    }

    private void OnClickSpecializeSlot(SpecializeSlotBehaviour slot, int idx)
    {
        // Empty slots open nothing.
        if (slot.SkillInfo == null)
            return;

        m_CurSkObj.SetActive(true);

        // 특화 스킬 한개만
        m_SeletedSpecializeSlot.SetData(CardInfo.GetSpecializedSkill(idx),
                     CardInfo.GetSpecializeLv(idx),
                     CardInfo.Lv);

        // 스킬 리스트
        for (int i = 0; i < m_CurSkInfoList.Count; i++)
            m_CurSkInfoList[i].SetSkill(slot.SkillInfo, slot.CardLv, i);

        // 강조된 스킬 표시
        m_CurSkFocusedObj = m_CurSkInfoList[slot.SkLv].gameObject;
        // Focus starts on the slot's current skill level, which must be below
        // m_CurSkInfoList.Count.
        m_CurSkGrid.SetFocus(m_CurSkFocusedObj, false);
    }

    private void OnClickCloseBtn()
    {
        Open(false);
    }

    private void OnClickSubCloseBtn()
    {
        m_CurSkObj.SetActive(false);
    }
}
