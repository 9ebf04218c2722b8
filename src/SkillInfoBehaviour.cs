/*
 * Fills a skill info panel. SetSkill blanks every part for a null skill, or sets the slot, level,
 * name, description and cooldown, plus a row of spirit sprites for an active skill. Optional
 * fields are null-checked, but m_DescLabel must be assigned.
 */
using UnityEngine;
using System;

public class SkillInfoBehaviour : MonoBehaviour
{
    public UILabel m_LvLabel;
    public UILabel m_NameLabel;
    public UILabel m_DescLabel;
    public UILabel m_CooltimeLabel;

    public GameObject m_SpiritsObj;

    public SkillSlotBehaviour m_SkillSlot;

    public void SetSkill(Skill skillInfo, int cardLv, int skLv, int? skLvForDisplay = null)
    {
        if (null == skillInfo)
        {
            if(m_SkillSlot != null)
            {
                m_SkillSlot.SetSkill(0, 0, 0);
            }
            if (m_LvLabel != null)
            {
                m_LvLabel.text = string.Empty;
            }
            if (m_NameLabel != null)
            {
                m_NameLabel.text = string.Empty;
            }
            m_DescLabel.text = string.Empty;
            if (m_CooltimeLabel != null)
            {
                m_CooltimeLabel.text = string.Empty;
            }
            if (m_SpiritsObj != null)
            {
                m_SpiritsObj.SetActive(false);
            }
        }
        else
        {
            if (m_SkillSlot != null)
            {
                m_SkillSlot.SetSkill(skillInfo.Key, cardLv, skLv);
            }
            if (m_LvLabel != null)
            {
                // skLvForDisplay changes only the label; the slot and description still use skLv.
                m_LvLabel.text = (skLvForDisplay ?? skLv).ToString();
            }
            if (m_NameLabel != null)
            {
                m_NameLabel.text = DBManager.Instance.GetText(skillInfo.Sk_na_id_Symbol);
            }
            m_DescLabel.text = skillInfo.GetDescStr(cardLv, skLv);

            bool isActive = (skillInfo.Sk_Type == eSkType.active);

            if (m_CooltimeLabel != null)
            {
                // The text entry is a format template that receives the cooldown value. Passive
                // skills show no cooldown.
                m_CooltimeLabel.text = isActive ? string.Format(DBManager.Instance.GetText("ui_talant_cooltime"), skillInfo.Sk_Cool) : string.Empty;
            }
            
            if (m_SpiritsObj != null)
            {
                m_SpiritsObj.SetActive(isActive);
                if (isActive)
                {
                    Transform spiritsRootTr = m_SpiritsObj.transform.Find("Spirits");
                    // Children Spr0, Spr1 and so on show Sk_Max_Level spirits, with the last one
                    // shrunk for a fraction. With 2.5, Spr0 and Spr1 get width 34, Spr2 gets 0.5 *
                    // 34 = 17, and Spr3 onward fail i <= 2.5 and are hidden. With a whole 3, Spr3
                    // passes that test but has nothing left, so the else branch hides it.
                    float maxSpirits = skillInfo.Sk_Max_Level;

                    for (int i = 0; i < spiritsRootTr.childCount; ++i)
                    {
                        var spirit = spiritsRootTr.Find(string.Format("Spr{0}", i)).gameObject;

                        bool isVisible = (i <= maxSpirits);
                        spirit.SetActive(isVisible);

                        if (isVisible && maxSpirits - i > 0)
                        {   // 정령을 Sk_Max_Level 값 만큼만 표시하기 위해 마지막 정령의 width를 설정. 이렇게만 해도 이 후의 정령이 hide됨.
                            float mulVal = Math.Min((maxSpirits - i) * 34f, 34f);
                            spirit.GetComponent<UISprite>().transform.localScale = Vector3.right * mulVal + Vector3.up * 10f;
                        }
                        else
                        {
                            spirit.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
