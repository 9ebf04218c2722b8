/*
 * Draws a SpiritStone on a UI widget. Assigning StoneInfo shows or hides the object and, when
 * non-null, redraws the icon, rune, element, rarity stars, name, level, skill rows and glow. Skill
 * rows split at OPT_INDEX: rows before it show item skills, rows from it on show option skills,
 * unused rows are hidden, and visible rows are stacked one under another. RefreshOptSkill redraws,
 * then plays a highlight on one option row and fades its text in. Unique stones loop a glow by
 * rescheduling its Reset one second after each finish.
 */
using System.Collections.Generic;

using UnityEngine;

public class SpiritStoneBehaviour : MonoBehaviour
{
    /// <summary>
    /// Index of the first option-skill row in m_StoneSkills.
    /// </summary>
    const int OPT_INDEX = 2;

    public UISprite m_StoneSpr;
    public UISprite m_RuneSpr;

    public UIGrid m_RarityStarsGrid;
    public GameObject m_RarityElementObj;

    public UILabel m_StoneName;
    public UILabel m_StoneLv;
    public UISpriteAnimationInstant m_GlowAni;

    private SpiritStone m_StoneInfo;
    public SpiritStone StoneInfo
    {
        get { return m_StoneInfo; }
        set
        {
            // null hides the widget without redrawing.
            m_StoneInfo = value;
            gameObject.SetActive(value != null);

            if (value != null)
                Render();
        }
    }

    public List<GameObject> m_StoneSkills = new List<GameObject>();

    public void RefreshOptSkill(SpiritStone newStone, int optIdx)
    {
        // Always redraws first. The highlight needs at least six rows and an optIdx within the
        // option skills; -1 means redraw only.
        StoneInfo = newStone;
        if (m_StoneSkills == null
            || m_StoneSkills.Count < 6)
            return;

        if (optIdx == -1
            || optIdx >= newStone.ItemOptSkillLevels.Count)
            return;

        // Option index 1 maps to row 3.
        var skillObj = m_StoneSkills[OPT_INDEX + optIdx];
        var addinTextEff = skillObj.transform.Find("HillEfect").gameObject;
        addinTextEff.SetActive(true);
        var tween = addinTextEff.GetComponent<TweenScale>();
        tween.onFinished = (s) =>
        {
            addinTextEff.SetActive(false);
            StartShowNewOption(skillObj);
        };
        tween.Reset();
        tween.Play(true);
    }

    void StartShowNewOption(GameObject skill)
    {
        var tween = skill.transform.Find("SkillText").GetComponent<TweenAlpha>();
        if (tween != null)
        {
            tween.Reset();
            tween.Play(true);
        }
    }

    void Render()
    {
        // Render reads ItemInfo without a null check, so the stone needs a resolved item record.
        m_StoneSpr.spriteName = StoneInfo.ItemInfo.It_Icon_image;
        var runeName = StoneInfo.ItemInfo.It_Icon_word_Name;
        m_RuneSpr.gameObject.SetActive(runeName != null);
        if (runeName != null)
        {
            m_RuneSpr.spriteName = runeName;
            m_RuneSpr.color = GetRuneColor(StoneInfo.ItemInfo.It_Element);
        }

        if (m_RarityElementObj != null)
        {
            m_RarityElementObj.transform.Find("ElementIcon").GetComponent<UISprite>().spriteName
                = ResourceManager.Instance.GetElementIconSprName(StoneInfo.ItemInfo.It_Element);
            m_RarityElementObj.transform.Find("RarityLabel").GetComponent<UILabel>().text
                = DBManager.Instance.GetText(StoneInfo.ItemInfo.RarityTxtID);
        }

        SetRarityStar(StoneInfo.ItemInfo.It_Value, StoneInfo.ItemInfo.IsUnique);

        if (m_StoneName != null)
        {
            m_StoneName.text = DBManager.Instance.GetText(StoneInfo.ItemInfo.It_na_id_Symbol);
            m_StoneName.color = GetRuneColor(StoneInfo.ItemInfo.It_Element);
        }

        if (m_StoneLv != null)
            m_StoneLv.text = StoneInfo.LvStr;

        if (m_StoneSkills != null && m_StoneSkills.Count > 0)
        {
            int skIdx = 0;
            SkillLevel? skLvl = null;

            GameObject prevSkillObj = null;
            for (int i = 0; i < m_StoneSkills.Count; ++i)
            {
                // The index restarts at the boundary so option rows start from the first option
                // skill. With one item skill, row 0 shows it, row 1 is hidden, and row 2 shows
                // option 0.
                if (i == OPT_INDEX)
                    skIdx = 0;

                if (i < OPT_INDEX)
                {
                    if (skIdx < StoneInfo.ItemSkillLevels.Count)
                        skLvl = StoneInfo.ItemSkillLevels[skIdx++];
                    else
                        skLvl = null;
                }
                else
                {
                    if (skIdx < StoneInfo.ItemOptSkillLevels.Count)
                        skLvl = StoneInfo.ItemOptSkillLevels[skIdx++];
                    else
                        skLvl = null;
                }

                var skillObj = m_StoneSkills[i];

                if (skLvl == null)
                {
                    skillObj.SetActive(false);
                    continue;
                }
                else
                {
                    skillObj.SetActive(true);
                    var skillText = skillObj.transform.Find("SkillText").GetComponent<UILabel>();
                    skillText.text = skLvl.Value.SkillData.GetDescStr(1, skLvl.Value.Level);

                    // Each visible row is placed 5 units from the previous visible row, so hidden
                    // rows leave no gap.
                    if (prevSkillObj != null)
                        UIUtil.RepositionObj(prevSkillObj.transform, skillObj.transform, 5f);

                    prevSkillObj = skillObj;
                }
            }
        }

        if (m_GlowAni != null)
        {
            // OnFinished calls wr, which schedules Reset one second later, so the glow repeats.
            // CancelInvoke drops any reset still pending from an earlier render, so schedules
            // don't stack.
            if (m_StoneInfo.ItemInfo.It_rare == (int)eSpiritRare.UNIQUE)
            {
                m_GlowAni.CancelInvoke("Reset");
                m_GlowAni.gameObject.SetActive(true);
                m_GlowAni.enabled = true;
                m_GlowAni.GetComponent<UISprite>().alpha = 0.7f;
                m_GlowAni.OnFinished = wr;
                m_GlowAni.Reset();
            }
            else
            {
                m_GlowAni.gameObject.SetActive(false);
                m_GlowAni.enabled = false;
                m_GlowAni.CancelInvoke("Reset");
            }
        }
    }

    /// <summary>
    /// Filled on the first call with five elements; any other element makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    static Dictionary<eChElement, Color> m_RuneColorDic = new Dictionary<eChElement, Color>();
    public static Color GetRuneColor(eChElement element)
    {
        if (m_RuneColorDic.Count == 0)
        {
            m_RuneColorDic.Add(eChElement.fire, new Color(1.0f, 0.0f, 0.0f));
            m_RuneColorDic.Add(eChElement.wind, new Color(0.72156864f, 1.0f, 0.1254902f));
            m_RuneColorDic.Add(eChElement.electric, new Color(0.12156863f, 0.8235294f, 1.0f));
            m_RuneColorDic.Add(eChElement.light, new Color(1.0f, 0.7294118f, 0.0f));
            m_RuneColorDic.Add(eChElement.darkness, new Color(0.75686276f, 0.1764706f, 1.0f));
        }
        return m_RuneColorDic[element];
    }

    /// <summary>
    /// Star children must be named with integers, and a child is shown when its name is below the
    /// rarity, so rarity 3 shows "0", "1" and "2". The grid shifts left by half a cell per extra
    /// star: rarity 3 with cellWidth 40 gives x = -40. Rarity 0 hides every star and leaves the
    /// position alone. Unique stones hide the grid.
    /// </summary>
    void SetRarityStar(int rarity, bool isUnique)
    {
        if (m_RarityStarsGrid == null)
            return;

        if (isUnique)
        {
            m_RarityStarsGrid.gameObject.SetActive(false);
            return;
        }
        else
            m_RarityStarsGrid.gameObject.SetActive(true);

        var gridTr = m_RarityStarsGrid.transform;
        for (int i = 0; i < gridTr.childCount; ++i)
        {
            var starTr = gridTr.GetChild(i);

            bool starFlag = int.Parse(starTr.name) < rarity;
            starTr.gameObject.SetActive(starFlag);
        }

        if (rarity > 0)
        {
            var localPos = gridTr.localPosition;
            localPos.x = m_RarityStarsGrid.cellWidth / -2.0f * (rarity - 1);
            gridTr.localPosition = localPos;
        }
    }


    /// <summary>
    /// Finish handler for the glow animation; see Render.
    /// </summary>
    void wr()
    {
        m_GlowAni.Invoke("Reset", 1.0f);
    }
}
