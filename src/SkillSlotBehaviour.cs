/*
 * Draws one skill slot. For skill id 0 or a level below 1, SetSkill shows a locked, passive-style
 * frame. Otherwise it loads the skill from DBManager to pick the active or passive frame, the
 * icon, the duration marker and the level text. IsActivated drives the icon's alpha tween.
 */
using UnityEngine;

public class SkillSlotBehaviour : MonoBehaviour
{
    public GameObject m_LockObj;
    public GameObject m_ActiveObj;
    public GameObject m_PassiveObj;
    public GameObject m_TimeObj;
    public UISprite m_SkillIconTexture;
    public UILabel m_LvLabel;
    public bool m_IsCallPopup;

    int SkillID;
    int CardLv;
    int SkillLv;
    bool? m_IsActivated;

    public bool? IsActivated
    {
        get
        {
            return m_IsActivated;
        }
        set
        {
            // Work happens only on a change. Null rests the icon at full alpha with the tween off,
            // true resets and runs the tween, and false resets and stops it.
            if (m_IsActivated != value)
            {
                m_IsActivated = value;
                TweenAlpha ta = m_SkillIconTexture.GetComponent<TweenAlpha>();

                if (value == null)
                {
                    ta.alpha = 1.0f;
                    ta.enabled = false;
                }
                else
                {
                    ta.Reset();
                    ta.enabled = (bool)value;
                }
            }
        }
    }

    public void SetSkill(int skID, int cardLv, int skLv)
    {
        // The id and levels are stored even in the locked case.
        SkillID = skID;
        CardLv = cardLv;
        SkillLv = skLv;

        if (skID == 0 || skLv < 1)
        {
            m_LockObj.SetActive(true);
            m_ActiveObj.SetActive(false);
            m_TimeObj.SetActive(false);
            m_PassiveObj.SetActive(true);

            m_SkillIconTexture.gameObject.SetActive(false);
            if (m_LvLabel != null)
            {
                m_LvLabel.text = string.Empty;
            }
        }
        else
        {
            Skill tSkillInfo = DBManager.Instance.GetSkill(skID);
            if (tSkillInfo.Sk_Type == eSkType.active)
            {
                m_ActiveObj.SetActive(true);
                m_PassiveObj.SetActive(false);
            }
            else
            {
                m_ActiveObj.SetActive(false);
                m_PassiveObj.SetActive(true);
            }

            m_LockObj.SetActive(false);
            m_SkillIconTexture.gameObject.SetActive(true);

            m_SkillIconTexture.spriteName = tSkillInfo.Sk_icon;

            // The duration marker shows only for a positive sustainment time.
            if (tSkillInfo.Sk_sustainment_time > 0)
            {
                m_TimeObj.SetActive(true);
            }
            else
            {
                m_TimeObj.SetActive(false);
            }

            if (m_LvLabel != null)
            {
                // The level goes into a localized format template.
                m_LvLabel.text = string.Format(DBManager.Instance.GetText("ui_ch_level"), skLv);
            }
        }
    }
}
