/*
 * Renders one skill slot and handles clicks on it. SetData picks sprites and colors by skill type,
 * treating a missing skill as a locked passive slot, then sets the level. The SkLv setter redraws
 * the level pips, description and level label each time it is set, so LvUp needs no further call.
 * The maximum level depends on the manager flag and the skill type, and for manager active skills
 * the display level decides whether the slot is maxed. Two optional effects loop: when Eff1
 * finishes, StartEff is scheduled one second later, and OnDisable stops both and cancels the
 * pending call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecializeSlotBehaviour : MonoBehaviour
{
    public UISprite m_Bg;
    public UISprite m_Cap;
    public GameObject m_MasterIconObj;
    public UISprite m_Icon;
    public UILabel m_NameLabel;
    public UILabel m_TypeLabel;
    public UILabel m_LvLabel;
    public GameObject m_LockObj;
    public List<GameObject> m_LvPoints;
    public UILabel m_DescLabel;    
    public TweenScale m_Eff0;
    public UISpriteAnimationInstant m_Eff1;
    public SkillInfoPopupBehaviour m_SkillInfoPopup;
    /// <summary>
    /// Channels are 0-255 values scaled to 0-1, so 253 / 255 is about 0.99.
    /// </summary>
    private static Color ActiveColor = new Color(253f / 255f, 137f / 255f, 0, 1);
    private static Color PassiveColor = new Color(107f / 255f, 228f / 255f, 253f / 255f, 1);
    public Action<SpecializeSlotBehaviour> OnClickFunc { get; set; }
    public Skill SkillInfo { get; private set; }
    public Skill NextSkillInfo { get; private set; }
    public string SkillTypeStr { get; private set; }
    private byte m_SkLv = 0;
    /// <summary>
    /// Every assignment redraws pips, description and label, so it reads SkillInfo, CardLv and
    /// SkLvForDisplay as they are at that moment.
    /// </summary>
    public byte SkLv
    {
        get
        {
            return m_SkLv;
        }
        set
        {
            m_SkLv = value;
            RenderLvPoints();
            RenderDesc();
            if (SkillInfo == null)
            {
                m_LvLabel.text = string.Empty;
                m_MasterIconObj.SetActive(false);
            }
            else
            {                
                // Shows the display level when one is given, else the new value, as for example "3
                // / 5" with a gray maximum.
                m_LvLabel.text = string.Format("{0}[A9A9A9] / {1}[-]", SkLvForDisplay ?? value, MaxLv);
                m_MasterIconObj.SetActive(IsMaxLv);
                if (IsMaxLv)
                {
                    // The type label is blanked at max level and stays empty until SetData sets it
                    // again.
                    m_TypeLabel.text = string.Empty;
                }
            }
        }
    }
    public ushort CardLv { get; private set; }
    public bool IsManager { get; private set; }
    public byte? SkLvForDisplay { get; private set; }
    public bool IsMaxLv
    {
        get
        {
            // Manager active skills count as maxed only when a display level exists and reaches
            // MaxLv; a null display level gives false.
            if (IsManager && SkillInfo != null && SkillInfo.Sk_Type == eSkType.active)
            {
                return SkLvForDisplay.HasValue && SkLvForDisplay.Value >= MaxLv;
            }            
            return SkLv >= MaxLv;
        }
    }
    public byte MaxLv
    {
        get
        {
            if (IsManager)
            {
                // Manager slots get 255 with no skill, 2 for active skills and 6 otherwise; all
                // other slots get 5.
                return SkillInfo == null ? (byte)255 : (SkillInfo.Sk_Type == eSkType.active ? (byte)2 : (byte)6);
            }
            return (byte)5;
        }
    }
    private void Start()
    {
        if (m_Eff0 != null && m_Eff1 != null)
        {
            // Each finish of Eff1 replays both effects a second later, so the loop runs until
            // OnDisable cancels it.
            m_Eff1.OnFinished = () =>
            {
                Invoke("StartEff", 1f);
            };
        }
    }
    public void SetData(Skill skillInfo, byte skLv, ushort cardLv, bool isManager = false, byte? skLvForDisplay = null, Skill nextSkillInfo = null)
    {
        IsManager = isManager;
        SkillInfo = skillInfo;
        NextSkillInfo = nextSkillInfo;
        // A missing skill uses "passive" sprite names, for example "proF_passiveBg".
        SkillTypeStr = skillInfo == null ? "passive" : skillInfo.Sk_Type.ToString();
        m_Bg.spriteName = string.Format("proF_{0}Bg", SkillTypeStr);
        m_Bg.MakePixelPerfect();
        if (m_Cap != null)
        {
            m_Cap.spriteName = string.Format("skillCap_{0}", SkillTypeStr);
        }
        if (skillInfo == null)
        {
            m_TypeLabel.text = string.Empty;
        }
        else
        {
            if (SkillTypeStr == "active")
            {
                m_TypeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_active");
                m_TypeLabel.color = ActiveColor;
                m_LvLabel.color = ActiveColor;
                if (m_NameLabel != null)
                {
                    m_NameLabel.color = ActiveColor;
                }
            }
            else
            {
                m_TypeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_passive");
                m_TypeLabel.color = PassiveColor;
                m_LvLabel.color = PassiveColor;
                if (m_NameLabel != null)
                {
                    m_NameLabel.color = PassiveColor;
                }
            }
        }
        if (m_NameLabel != null)
        {
            m_NameLabel.text = skillInfo == null ? string.Empty : SingletonBehaviour<DBManager>.Instance.GetText(skillInfo.Sk_na_id_Symbol);
        }

        // These are set before SkLv because the SkLv setter reads them through RenderDesc and the
        // level label.
        CardLv = cardLv;
        SkLvForDisplay = skLvForDisplay;
        SkLv = skLv;

        if (m_Icon != null)
        {
            m_Icon.gameObject.SetActive(skillInfo != null);
            if (skillInfo != null)
            {
                Singleton<ResourceManager>.Instance.SetSkillIconSpr(m_Icon, skillInfo.Sk_icon);
            }
        }
        if (m_LockObj != null)
        {
            m_LockObj.SetActive(skillInfo == null);
        }
    }
    private void RenderDesc()
    {
        if (m_DescLabel != null)
        {
            m_DescLabel.text = SkillInfo == null ? string.Empty : SkillInfo.GetDescStr(CardLv, SkLv);
        }
    }
    private void RenderLvPoints()
    {
        if (m_LvPoints != null && m_LvPoints.Count > 0)
        {
            for (int i = 0; i < m_LvPoints.Count; i++)
            {
                // Pip i shows when i < SkLv, so level 2 lights the first two pips.
                m_LvPoints[i].SetActive(i < SkLv);
            }
            // The container two levels above the pips is hidden when the slot has no skill.
            m_LvPoints[0].transform.parent.parent.gameObject.SetActive(SkillInfo != null);
        }
    }
    public bool LvUp()
    {
        // At max the level is unchanged and false is returned; otherwise the setter increments and
        // redraws.
        if (IsMaxLv)
        {
            return false;
        }
        SkLv++;
        return true;
    }
    public void OnClick()
    {
        // A click handler set by the owner takes precedence over the built-in skill info popup.
        if (OnClickFunc != null)
        {
            OnClickFunc(this);
        }
        else if (m_SkillInfoPopup != null)
        {
            bool tmpIsManager = IsManager;
            m_SkillInfoPopup.Open(SkillInfo, SkLv, CardLv, null, null, false, tmpIsManager, SkLvForDisplay, NextSkillInfo);
        }
    }
    public void StartEff()
    {
        if (m_Eff0 != null)
        {
            m_Eff0.Play(true);
            m_Eff0.Reset();
        }
        if (m_Eff1 != null)
        {
            m_Eff1.Reset();            
        }
    }
    public void StopEff()
    {
        if (m_Eff0 != null)
        {   
            m_Eff0.scale = Vector3.one;
            m_Eff0.enabled = false;
        }
        if (m_Eff1 != null)
        {
            m_Eff1.enabled = false;
            m_Eff1.gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        StopEff();
        // Cancels a StartEff call still pending from the Eff1 finish callback.
        CancelInvoke();
    }
}
