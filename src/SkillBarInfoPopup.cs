/*
 * Popup that shows a skill's name, description and slot icon. Awake caches the LabelName and
 * LabelDesc child labels, so both setters need Awake to have run first. One setter reads the main
 * skill and levels from a skill bar's battle card; the other takes the skill id and levels
 * directly.
 */
using UnityEngine;

public class SkillBarInfoPopup : MonoBehaviour {

    private Transform m_transform = null;
    private UILabel LabelName;
    private UILabel LabelDesc;
    public SkillSlotBehaviour SkillSlot = null;

    private void Awake()
    {
        m_transform = transform;

        LabelName = m_transform.Find("LabelName").GetComponent<UILabel>();
        LabelDesc = m_transform.Find("LabelDesc").GetComponent<UILabel>();
    }

    void Start()
    {
    }

    public void SetSkillInfoPopup(CBattleSkillBar SkillBarInfo)
    {
        // A bar with no battle card leaves the labels as they were.
        if (SkillBarInfo.BattleCardInfo == null)
        {
            return;
        }
        else
        {
            Card TargetCard = SkillBarInfo.BattleCardInfo.m_CardInfo;

            Skill SkillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(TargetCard.data.CharInfo.Skill_Main_ID);

            if (SkillInfo != null)
            {
                LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(SkillInfo.Sk_na_id_Symbol);
                LabelDesc.text = SkillInfo.GetDescStr(TargetCard.data.Lv,TargetCard.data.MainSkLv);
                if (SkillSlot != null)
                {
                    // The slot receives card level 1, while the description uses the card's Lv.
                    SkillSlot.SetSkill(TargetCard.data.CharInfo.Skill_Main_ID, 1, TargetCard.data.MainSkLv);
                }
            }
        }
    }

    public void SetSkillInfoPopup(int SkillId, int CardLv, int SkillLv)
    {
        Skill SkillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillId);

        // When GetSkill returns null, nothing in the popup is updated.
        if (SkillInfo != null)
        {
            LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(SkillInfo.Sk_na_id_Symbol);
            LabelDesc.text = SkillInfo.GetDescStr(CardLv, SkillLv);
            if (SkillSlot != null)
            {
                SkillSlot.SetSkill(SkillId, CardLv, SkillLv);
            }
        }
    }
}
