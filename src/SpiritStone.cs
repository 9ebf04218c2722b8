/*
 * Holds one spirit stone's item record, level, favorite flag and option list, and derives its
 * skills from data looked up through DBManager. Three skill lists are built lazily and cached:
 * item skills from the item's skill ids, option skills from options with a nonzero ID, and the two
 * joined. SetData clears the item and joined caches, and SetOption clears the option and joined
 * caches, so the next read rebuilds from the new data. Constructors take a raw id and level,
 * another stone, or one of two item record types.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 영혼석 데이터 Class. BasicItem에서 수정할 경우 이것도 꼭 수정하기 바람.
/// </summary>
public class SpiritStone
{
    private List<SkillLevel> m_Skills;
    private List<SkillLevel> m_ItemSkills;
    private List<SkillLevel> m_ItemOptSkills;
    /// <summary>
    /// Built from the other two lists, so item skills come before option skills.
    /// </summary>
    public List<SkillLevel> SkillLevels
    {
        get
        {
            if (m_Skills != null)
                return m_Skills;

            m_Skills = new List<SkillLevel>();
            m_Skills.AddRange(ItemSkillLevels);
            m_Skills.AddRange(ItemOptSkillLevels);

            return m_Skills;
        }
    }

    public List<SkillLevel> ItemSkillLevels
    {
        get
        {
            if (m_ItemSkills != null)
                return m_ItemSkills;

            m_ItemSkills = new List<SkillLevel>();
            if (ItemInfo != null)
            foreach (var skill in ItemInfo.It_Skill_ids)
            {
                var skillData = DBManager.Instance.GetSkill(skill);
                if (skillData != null)
                    m_ItemSkills.Add(new SkillLevel((IsMaxLv) ? MaxSkLv : Lv, skillData));
            }

            return m_ItemSkills;
        }
    }

    public List<SkillLevel> ItemOptSkillLevels
    {
        get
        {
            if (m_ItemOptSkills != null)
                return m_ItemOptSkills;

            m_ItemOptSkills = new List<SkillLevel>();
            // The option's Value is used as the skill level. Options whose add-option or skill
            // lookup returns null are skipped. Adding to StoneOptions directly does not clear this
            // cache; only SetOption does.
            foreach (var opt in m_StoneOptions)
            {
                if (opt.ID != 0)
                {
                    var addOpt = DBManager.Instance.GetItemAddOpt(opt.ID);
                    if (addOpt != null)
                    {
                        var skillData = DBManager.Instance.GetSkill(addOpt.Add_Sk_ID);
                        if (skillData != null)
                            m_ItemOptSkills.Add(new SkillLevel(opt.Value, skillData));
                    }
                }
            }
            return m_ItemOptSkills;
        }
    }

    public long Handle
    {
        get;
        private set;
    }

    public int ID
    {
        get { return ItemInfo != null ? ItemInfo.Key : 0; }
        // Setting ID looks up the item record; reading ID gives 0 when that lookup found nothing.
        private set { ItemInfo = DBManager.Instance.GetItem(value); }
    }

    public Item ItemInfo
    {
        get;
        private set;
    }

    public bool Favorite
    {
        get;
        set;
    }

    private int lvl;
    public int Lv
    {
        get
        {
            // Reads 0 whenever the item record is missing, whatever level was stored.
            return (ItemInfo != null) ? lvl : 0;
        }
        set
        {
            lvl = value;
        }
    }

    public string LvStr
    {
        // Shows the level minus one: Lv 1 or lower gives an empty string, and Lv 3 gives "+2 ".
        get { int _lv = Lv - 1; return _lv <= 0 ? string.Empty : string.Format("+{0} ", _lv); }
    }

    public int MaxLv
    {
        get
        {
            return 16;
        }
    }

    public int MaxSkLv
    {
        get
        {
            return 17;
        }
    }

    public bool IsMaxLv
    {
        get
        {
            return Lv >= MaxLv;
        }
    }

    public struct StoneOption
    {
        public int ID;
        public int Value;
    }

    List<StoneOption> m_StoneOptions = new List<StoneOption>();
    public List<StoneOption> StoneOptions
    {
        get { return m_StoneOptions; }
        // null clears the list; any other value is appended to the current entries rather than
        // replacing them.
        set { if (value == null) m_StoneOptions.Clear(); else m_StoneOptions.AddRange(value); }
    }

    public SpiritStone(long handle, int id, int lvl = 1, bool fav = false)
    {
        Handle = handle;

        SSListRenderData = new SpiritStoneListUIContentData();
        SetData(id, lvl, fav);
    }

    /// <summary>
    /// The new stone starts with an empty option list, so the setter copies the source's entries
    /// in. StoneOption is a struct, so the entries are copied by value, and SSListRenderData is
    /// newly created rather than shared.
    /// </summary>
    public SpiritStone(SpiritStone stone)
        : this(stone.Handle, stone.ID, stone.Lv, stone.Favorite)
    {
        StoneOptions = stone.StoneOptions;
    }

    public SpiritStone(BasicItemInfo itemInfoData)
    {
        Handle = 0;
        SSListRenderData = new SpiritStoneListUIContentData();

        SetData(itemInfoData.iItemID, (int)itemInfoData.iItemLevel, false);

        StoneOptions.Clear();

        // Reads the two option arrays in parallel and stops at the first zero ID.
        for (int i = 0; i < itemInfoData.iItemOptionID.Length; ++i)
        {
            var StoneOption = new StoneOption();
            StoneOption.ID = itemInfoData.iItemOptionID[i];
            StoneOption.Value = itemInfoData.iItemOptionValue[i];

            if (StoneOption.ID == 0) break;

            StoneOptions.Add(StoneOption);
        }
    }

    public SpiritStone(BasicItem itemData)
    {
        Handle = itemData.sid;
        SetData(itemData);

        SSListRenderData = new SpiritStoneListUIContentData();
    }

    public InvenCard CardInfo
    {
        get;
        set;
    }

    public void SetData(BasicItem itemData)
    {
        SetData(itemData.id, (int)itemData.level, itemData.favorite != 0);
        SetOption(itemData.option_id, itemData.option_value);
    }

    /// <summary>
    /// Reads ids and values in parallel, so values must be at least as long as ids. Zero IDs are
    /// kept here and filtered out when option skills are built.
    /// </summary>
    void SetOption(int[] ids, int[] values)
    {
        m_ItemOptSkills = null;
        m_Skills = null;

        m_StoneOptions.Clear();

        for (int i = 0; i < ids.Length; ++i)
        {
            var StoneOption = new StoneOption();
            StoneOption.ID = ids[i];
            StoneOption.Value = values[i];

            m_StoneOptions.Add(StoneOption);
        }
    }

    public void SetData(int id, int lvl, bool fav)
    {
        m_ItemSkills = null;
        m_Skills = null;

        ID = id;
        Lv = lvl;
        Favorite = fav;
    }

    public SpiritStoneListUIContentData SSListRenderData
    {
        get;
        private set;
    }
}
