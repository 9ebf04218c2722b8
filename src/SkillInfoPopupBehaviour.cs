/*
 * Shows a skill detail popup. Open fills the shared slot, the next-level text and the cooldown,
 * optionally moves the popup, stores the use callback and sets the spirit row. The use button runs
 * that callback, if any, before closing.
 */
using UnityEngine;
using System;

public class SkillInfoPopupBehaviour : MonoBehaviour
{
    public SpecializeSlotBehaviour m_Slot;
    public UISprite m_Bg;
    public UILabel m_NextDescLabel;
    public UILabel m_CooltimeLabel;
    Skill SkillInfo;
    bool IsManager;
    Action m_OnClickUseBtnFunc;
    public const float MaxSpiritWidth = 34.0f;
    public const float SprSpiritHeight = 10.0f;


    public void Open(Skill skInfo, byte skLv, ushort cardLv, float? bottomY = null, Action onClickUseBtnFunc = null, bool bFlickerSpirits = true, bool isManager = false, byte? skLvForDisplay = null, Skill nextSkInfo = null, Card CardInfo = null)
    {
        gameObject.SetActive(true);

        // The object is activated first, so a null skill ends up closed rather than left in its
        // previous state.
        if (null == skInfo)
        {
            Close();
            return;
        }

        IsManager = isManager;
        SkillInfo = skInfo;

        m_Slot.SetData(skInfo, skLv, cardLv, isManager, skLvForDisplay, nextSkInfo);

        if (m_NextDescLabel != null)
        {
            // At max level a fixed message shows. Otherwise a highlighted next-level prefix
            // precedes a description: nextSkInfo at level 1 if given, or this skill at skLv + 1.
            m_NextDescLabel.text = m_Slot.IsMaxLv ? DBManager.Instance.GetText("ui_talant_maxlevel") : string.Format("[FFFFD0][{0}][-] {1}", DBManager.Instance.GetText("ui_talant_nextlevel"), (nextSkInfo == null ? skInfo.GetDescStr(cardLv, skLv + 1) : nextSkInfo.GetDescStr(cardLv, 1)));
        }

        bool isActive = (skInfo.Sk_Type == eSkType.active);
        // Managers get the converted cooldown string; others get the text template.
        m_CooltimeLabel.text = isActive ? (isManager ? UIUtil.ConvertToCoolTimeStr(skInfo.Sk_Cool) : string.Format(DBManager.Instance.GetText("ui_talant_cooltime"), skInfo.Sk_Cool)) : string.Empty;

        if (bottomY != null)
        {
            Vector3 pos = transform.localPosition;
            // Raises the popup half its background height above bottomY; bottomY -200 with
            // background scale y 120 gives y = -140.
            pos.y = (float)bottomY + m_Bg.transform.localScale.y / 2f;
            transform.localPosition = pos;
        }

        m_OnClickUseBtnFunc = onClickUseBtnFunc;

        SetSkillSpirits(CardInfo, bFlickerSpirits);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void OnClickCacelBtn()
    {
        Close();
    }

    void OnClickUseBtn()
    {
        if (m_OnClickUseBtnFunc != null)
        {
            m_OnClickUseBtnFunc();
        }
        Close();
    }

    void SetSkillSpirits(Card CardInfo, bool bFlicker)
    {
        Transform rootTr = transform.Find("Box").Find("SkillSpirits");
        Transform spiritsRootTr = rootTr.Find("Spirits");

        // Spirits show only for active skills outside manager mode.
        bool visible = (SkillInfo.Sk_Type == eSkType.active && !IsManager);
        rootTr.gameObject.SetActive(visible);

        if (!visible)
            return;

        // A given card replaces Sk_Max_Level with the rate from BattlePlayManager. A fractional
        // value leaves the last spirit partly wide.
        float maxSpirits = CardInfo == null ? SkillInfo.Sk_Max_Level : BattlePlayManager.Instance.GetRateNeedSkillSpirits(CardInfo);

        for (int i = 0; i < spiritsRootTr.childCount; ++i)
        {
            var spirit = spiritsRootTr.Find(string.Format("Spr{0}", i)).gameObject;

            bool isVisible = (i <= maxSpirits);
            spirit.SetActive(isVisible);

            if (isVisible && maxSpirits - i > 0)
            {   // 정령을 Sk_Max_Level 값 만큼만 표시하기 위해 마지막 정령의 width를 설정. 이렇게만 해도 이 후의 정령이 hide됨.
                float mulVal = Math.Min((maxSpirits - i) * MaxSpiritWidth, MaxSpiritWidth);
                spirit.GetComponent<UISprite>().transform.localScale = Vector3.right * mulVal + Vector3.up * SprSpiritHeight;
            }
            else
            {
                spirit.SetActive(false);
            }

            // Flicker is set on every child, including hidden ones, so the setting is current if
            // they reappear.
            spirit.GetComponent<CSwitchOnOff2>().enabled = bFlicker;
        }
    }
}
