/*
 * Holds the game's static data tables in memory and answers lookups from them. There are two ways
 * to fill the tables. LoadAllXml starts one throttled coroutine per table; each reads an XML asset
 * bundle, decrypts it when flagged, falls back to a download when it is absent, and raises that
 * table's flag in m_arLoadComplete. AllLoadResourceXml parses every table synchronously from
 * Resources. After each coroutine, CheckCompleteAllLoad runs; once every flag is set it merges the
 * staging tables into the main maps, builds the derived indexes and fires m_EndLoadAction. Getters
 * built on GetData return null for a missing key, while index-based getters throw when the index
 * is out of range.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class DBManager : SingletonBehaviour<DBManager>
{
    /// <summary>
    /// Each value is the index of one slot in m_arLoadComplete, and MAX sets the array's size, so a
    /// new table needs a value placed before MAX. There are 65 values from PROHIBIT to TEXTSTORY,
    /// and LoadAllXml has one LoadXml call for each. Under LoadAllXml, a value that no loader ever
    /// raises would stop CheckCompleteAllLoad from ever reporting completion.
    /// </summary>
    public enum eDB
    {
        PROHIBIT, POSITION,CHARACTER, SKILL, TEXT, 
        CHAPTER, SCHAPTER, HCHAPTER, MATCH, SMATCH, HMATCH, RMATCH,
        BOX, BOXITEM, DROP, EVOLUTION, RANK,
        MISSION, SMISSION, CMISSION, TUTORIAL_MAN, TUTORIAL_WOMAN, TRANSFER,
        HEROIN_MAN, HEROIN_WOMAN, VEVENT, COLLECTION, CMATCH, CREWARD, 
        LTCHARACTER, GOLD, CRYSTAL, PACKAGE, GACHA_EVENT,
		GERC, GEGC, GEBC, GEYC, GEPC, GRC, GGC, GBC, GYC, GPC, ITEM,
        PVPREWARD, STEVENT, DAILYEVENT_A, DAILYEVENT_B, BUFFITEM, TEAM_AFFECTION,
        ARENABONUS, PVPSEASON, ITEM_COLLECTION, SELENA, ITEM_ADDOPTS, ITEM_ENCHANT, EVENTBOX,
        JUSTENCS, RETURNUSER, VIP_STORE, SELECT, CHARACTER_CH, EFFECT_DB, TEXTSTORY, MAX
    }
    /// <summary>
    /// RemoveProhibited writes this over each prohibited match, whatever the match's length, so the
    /// cleaned string can be shorter or longer than the input.
    /// </summary>
    private const string CLEAN_WORD = "***";
    /// <summary>
    /// Caps how many loader coroutines can be past their wait loop at once. A sixth or later loader
    /// yields one frame at a time until one of the five slots frees up.
    /// </summary>
    private const int MAX_multyLoadCnt = 5;
	/// <summary>
	/// One flag per eDB table, raised once that table's rows are parsed. CheckCompleteAllLoad needs
	/// every flag true before it merges and fires the end action, and GetRateLoadXml reports the
	/// share that are true. AllLoadResourceXml forces all of them true.
	/// </summary>
	public bool[] m_arLoadComplete = new bool[(int)eDB.MAX];
    /// <summary>
    /// Called once when loading completes, then cleared. The merge in CheckCompleteAllLoad runs
    /// whether or not this is set.
    /// </summary>
    public System.Action m_EndLoadAction = null;
	/// <summary>
	/// Goes up when a loader gets past its wait loop, and down when that loader finishes parsing or
	/// hands off to a download.
	/// </summary>
	private int multyLoadCnt = 0;

	private Dictionary<eChExpertPosition, Position> m_Positions = new Dictionary<eChExpertPosition, Position>();
	private Dictionary<int, Character> m_Characters = new Dictionary<int, Character>();
	private Dictionary<int, Skill> m_Skills = new Dictionary<int, Skill>();
	private Dictionary<int, Text> m_Texts = new Dictionary<int, Text>();
    private Dictionary<int, Chapter> m_GameChapters = new Dictionary<int, Chapter>();
    /// <summary>
    /// No file loads into this map directly. It is filled only by merging the SChapter staging
    /// table, in CheckCompleteAllLoad or in AllLoadResourceXml.
    /// </summary>
    private Dictionary<int, Chapter> m_SpecialGameChapters = new Dictionary<int, Chapter>();
    /// <summary>
    /// Filled only by merging the HChapter staging table. GetChapterDic returns it for NORMAL
    /// content when challenge mode is in effect.
    /// </summary>
    private Dictionary<int, Chapter> m_ChallengeGameChapters = new Dictionary<int, Chapter>();
    /// <summary>
    /// Holds the main match table plus, after merging, the SMatch, HMatch, RMatch and CMatch rows.
    /// That is why GetGameMatch can find a row from any of these tables by its key.
    /// </summary>
    private Dictionary<int, Match> m_GameMatch = new Dictionary<int, Match>();
    private Dictionary<int, Box> m_Boxs = new Dictionary<int, Box>();
    private Dictionary<int, Boxitem> m_BoxItems = new Dictionary<int, Boxitem>();
    private Dictionary<int, Drop> m_Drops = new Dictionary<int, Drop>();
    private Dictionary<int, Evolution> m_Evolutions = new Dictionary<int, Evolution>();
    private Dictionary<int, Rank> m_Ranks = new Dictionary<int, Rank>();
    private Dictionary<int, Mission> m_Missions = new Dictionary<int, Mission>();
    private Dictionary<int, SMission> m_SMissions = new Dictionary<int, SMission>();
    private Dictionary<int, CMission> m_CMissions = new Dictionary<int, CMission>();
    private List<Tutorial> m_Tutorials = new List<Tutorial>();
    private List<Tutorial2> m_Tutorial2s = new List<Tutorial2>();
    private Dictionary<int, Transfer> m_Transfers = new Dictionary<int, Transfer>();
    private List<Heroin> m_HeroinManList = new List<Heroin>();
    private List<Heroin2> m_HeroinWomanList = new List<Heroin2>();
    private List<Updateheroin> m_UpdateHeroinList = new List<Updateheroin>();
    private List<Prohibit> m_ProhibitList = new List<Prohibit>();
    private List<DailyeventA> m_DailyEventAList = new List<DailyeventA>();
    private List<DailyeventB> m_DailyEventBList = new List<DailyeventB>();
    private List<ReturnUser> m_QuietDailyEventList = new List<ReturnUser>();
    private List<Vevent> m_VeventList = new List<Vevent>();
    private Dictionary<int, Collection> m_Collections = new Dictionary<int, Collection>();
    /// <summary>
    /// Built from m_Collections by BuildCollectionListByElement. It holds one list for every
    /// eColElement value, each sorted by Col_order.
    /// </summary>
    private Dictionary<eColElement, List<Collection>> m_CollectionListByElement = new Dictionary<eColElement, List<Collection>>();
    private List<CReward> m_CRewardList = new List<CReward>();
    /// <summary>
    /// These staging maps exist only to feed the merge. After CheckCompleteAllLoad has merged them
    /// they are cleared and set to null, so any code that reads them afterwards throws
    /// NullReferenceException.
    /// </summary>
    private Dictionary<int, SChapter> schapters = new Dictionary<int, SChapter>();
    private Dictionary<int, HChapter> hchapters = new Dictionary<int, HChapter>();
    private Dictionary<int, SMatch> smatchs = new Dictionary<int, SMatch>();
    private Dictionary<int, HMatch> hmatchs = new Dictionary<int, HMatch>();
    private Dictionary<int, RMatch> rmatchs = new Dictionary<int, RMatch>();
    private Dictionary<int, CMatch> cmatchs = new Dictionary<int, CMatch>();

    private List<LtCharacter> m_LtCharacterList = new List<LtCharacter>();
    private List<Gold> m_PurchaseGoldList = new List<Gold>();
    private Dictionary<int, crystal> m_Crystals = new Dictionary<int, crystal>();
    private Dictionary<int, package> m_Packages = new Dictionary<int, package>();
    private Dictionary<int, GachaEvent> m_GachaEvents = new Dictionary<int, GachaEvent>();
    private List<GERC> m_GERCs = new List<GERC>();
    private List<GEGC> m_GEGCs = new List<GEGC>();
    private List<GEBC> m_GEBCs = new List<GEBC>();
    private List<GEYC> m_GEYCs = new List<GEYC>();
    private List<GEPC> m_GEPCs = new List<GEPC>();
    private List<GRC> m_GRCs = new List<GRC>();
    private List<GGC> m_GGCs = new List<GGC>();
    private List<GBC> m_GBCs = new List<GBC>();
    private List<GYC> m_GYCs = new List<GYC>();
    private List<GPC> m_GPCs = new List<GPC>();
    /// <summary>
    /// Built by BuildGachaTables. Each of the ten typed row lists above is copied into a
    /// List&lt;GachaTable&gt; under its eGachaTable key, so GetGachaTable can treat them all
    /// through one type.
    /// </summary>
    private Dictionary<eGachaTable, List<GachaTable>> m_GachaTables = new Dictionary<eGachaTable, List<GachaTable>>();
    private Dictionary<int, Item> m_Items = new Dictionary<int, Item>();
    private List<ItemCollection> m_ItemCollections = new List<ItemCollection>();
    public Dictionary<int, Enchant> m_Enchants = new Dictionary<int, Enchant>();
    private Dictionary<int, ItemAddOpt> m_ItemAddOpts = new Dictionary<int, ItemAddOpt>();
    public List<PvpRewardLink> m_PVPRewards = new List<PvpRewardLink>();
    private Dictionary<int, StEvent> m_StEvents = new Dictionary<int, StEvent>();
    private List<BuffItem> m_BuffItems = new List<BuffItem>();
    private Dictionary<int, TaEvent> m_TaEvents = new Dictionary<int, TaEvent>();
    private List<ArenaBonus> m_ArenaBonuses = new List<ArenaBonus>();
    private Dictionary<int, Pvpseason> m_PVPseasons = new Dictionary<int, Pvpseason>();
    private List<Selena> m_Selenas = new List<Selena>();
    private List<EventBox> m_EventBoxs = new List<EventBox>();
    private Dictionary<int, Justenc> m_JustEncs = new Dictionary<int, Justenc>();

    /// <summary>
    /// Filled by the scenario tree loaders, which run asynchronously. LoadScenarioXml clears it
    /// before starting them, so it can be empty or partly filled right after that call.
    /// </summary>
    private Dictionary<int, ScenarioMatch> m_dicStoryEvent = new Dictionary<int, ScenarioMatch>();

    private Dictionary<int, Vipstore> m_VipStores = new Dictionary<int, Vipstore>();

    /// <summary>
    /// Raw Select rows, kept in file order. BuildSelectItems groups them into m_SelectItemDic by
    /// category, and GetSelectItems reads only that grouped map.
    /// </summary>
    private List<Select> m_SelectItemList = new List<Select>();
    private Dictionary<int, List<Select>> m_SelectItemDic = new Dictionary<int, List<Select>>();

    /// <summary>
    /// Staging for text-story rows. Their entries are copied into m_Texts under the same key, and a
    /// key already present in m_Texts keeps its existing Text.
    /// </summary>
    private Dictionary<int, TextStory> m_TextStorys = new Dictionary<int, TextStory>();

    private Dictionary<int, CharacterCh> m_CharacterChs = new Dictionary<int, CharacterCh>();
    private Dictionary<eCnEffect, EffectDB> m_EffectDBs = new Dictionary<eCnEffect, EffectDB>();

    /// <summary>
    /// Time of the last memory-warning unload. It starts at construction, so a warning within three
    /// seconds of the manager being created is also skipped.
    /// </summary>
    private DateTime lstTime = DateTime.Now;

    private DBManager()
	{
        IsLoaded = false;
	}
    /// <summary>
    /// Becomes true when LoadAllXml or AllLoadResourceXml starts, not when the data is ready.
    /// Readiness is tracked separately by m_arLoadComplete.
    /// </summary>
    public bool IsLoaded { get; private set; }
    /// <summary>
    /// This value, LastChapterId and LastHChapterId are filled in when a full load finishes. They
    /// come from the CMatch, main chapter and HChapter tables and are computed before the staging
    /// maps are cleared.
    /// </summary>
    public int MaxCMatchCount { get; set; }
    public int LastChapterId { get; set; }
    public int LastHChapterId { get; set; }
    /// <summary>
    /// Number of packages whose package_loop_time is positive, as last counted by
    /// CalcDailyPackageCount.
    /// </summary>
    public int DailyPackageCount { get; private set; }

    /// <summary>
    /// Shared lookup behind the dictionary getters. TryGetValue turns a missing key into null
    /// instead of KeyNotFoundException, so every caller has to null-check the result.
    /// </summary>
    private T GetData<T, K>(K id, Dictionary<K, T> dic) where T : class
    {
        T data = null;
        return dic.TryGetValue(id, out data) ? data : null;
    }

    public Position GetPosition(eChExpertPosition pos)
    {
        return GetData(pos, m_Positions);
    }

    public Character GetCharacter(int id)
    {
        return GetData(id, m_Characters);
    }

    public ItemAddOpt GetItemAddOpt(int id)
    {
        return GetData(id, m_ItemAddOpts);
    }

    public int GetTotalChracterCount()
    {
        return m_Characters.Count;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made through it change the loaded table
    /// for every other caller.
    /// </summary>
    public Dictionary<int, Character> Characters
    {
        get { return m_Characters; }
    }

    public List<ItemCollection> ItemCollections
    {
        get { return m_ItemCollections; }
    }

    /// <summary>
    /// Scans every Selena row and collects those whose Sn_Type equals defaultcard into a new list.
    /// When nothing matches, the result is an empty list, not null.
    /// </summary>
    public List<Selena> GetSelenaList(byte defaultcard)
    {
        List<Selena> rstlist = new List<Selena>();

        foreach (Selena selinfo in m_Selenas)
        {
            if (selinfo.Sn_Type == defaultcard)
                rstlist.Add(selinfo);
        }
        return rstlist;
    }

	/// <summary>
	/// Linear scan in file order. Returns the first row with a matching Sn_id, or null when there
	/// is none.
	/// </summary>
	public Selena GetSelenaInfo(int nID)
	{
		foreach (Selena selinfo in m_Selenas) {
			if(selinfo.Sn_id == nID)
				return selinfo;
		}

		return null;
	}

    /// <summary>
    /// Returns the live list, unlike the filtered overload above, which builds a new one.
    /// </summary>
    public List<Selena> GetSelenaList()
    {
        return m_Selenas;
    }

    public Justenc GetDefinteEnchantInfo(int enchant)
    {
        return GetData(enchant, m_JustEncs);
    }

    /// <summary>
    /// Linear scan in file order that returns the first row whose Eb_Category matches. A category
    /// used by several rows always resolves to the earliest of them.
    /// </summary>
    public EventBox GetEventBoxInfo(int categoryID)
    {
        foreach (EventBox EventBoxinfo in m_EventBoxs)
        {
            if (EventBoxinfo.Eb_Category == categoryID)
                return EventBoxinfo;
        }
        return null;
    }

    public Skill GetSkill(int id)
    {
        return GetData(id, m_Skills);
    }

    public Dictionary<int, Skill> Skills
    {
        get { return m_Skills; }
    }

    /// <summary>
    /// Picks the column for the current language from OptionManager. The xu value and any language
    /// not listed fall back to Text_Content. The indexer throws on a missing key, so callers must
    /// confirm the key exists first, as the Symbol overload does.
    /// </summary>
    private string GetText(int id_hash)
    {
		eLanguage language = OptionManager.Instance.KnownLanguage;

		switch (language) {
		case eLanguage.ko :
			return m_Texts [id_hash].Text_Content;
		case eLanguage.en :
			return m_Texts [id_hash].Text_Content_en;
		case eLanguage.ja :
			return m_Texts [id_hash].Text_Content_ja;
		case eLanguage.zh_CN :
			return m_Texts [id_hash].Text_Content_zh_CN;
		case eLanguage.zh_TW :
			return m_Texts [id_hash].Text_Content_zh_TW;
		case eLanguage.fr :
			return m_Texts [id_hash].Text_Content_fr;
		case eLanguage.de :
			return m_Texts [id_hash].Text_Content_de;
		case eLanguage.xu :
		default :
			return m_Texts [id_hash].Text_Content;
		}
    }

    /// <summary>
    /// Uses the symbol's hash as the m_Texts key. When no text has that key, the method returns
    /// GetStrSafe of the symbol instead, so a missing entry never reaches the throwing indexer.
    /// </summary>
    public string GetText(Symbol id_sym)
    {
        int hash = id_sym.GetHashCodeSafe();
        if (m_Texts.ContainsKey(hash))
            return GetText(hash);
        else
            return id_sym.GetStrSafe();
    }

    /// <summary>
    /// Wraps the string in a Symbol so the same hash lookup and fallback apply.
    /// </summary>
    public string GetText(string id)
    {
        return GetText(new Symbol(id));
    }

    /// <summary>
    /// For NORMAL content, returns the challenge map or the regular map depending on the resolved
    /// flag. SPECIAL returns the special map whatever the flag says, and any other content type
    /// returns null. The map returned is the live one.
    /// </summary>
    public Dictionary<int, Chapter> GetChapterDic(eCONTENT contentType, bool? bChallenge = null)
    {
        // bChallenge 값 없으면 현재 모드로 판단
        if (!bChallenge.HasValue)
            bChallenge = MatchManager.Instance.IsChallengeMode;

        switch (contentType)
        {
            case eCONTENT.NORMAL:
                {
                    if (bChallenge.Value)
                        return m_ChallengeGameChapters;
                    else
                        return m_GameChapters;
                }
            case eCONTENT.SPECIAL:
                return m_SpecialGameChapters;
        }

        return null;
    }

    /// <summary>
    /// Returns null when the content type has no chapter map or when the id is not in the map that
    /// was chosen.
    /// </summary>
    public Chapter GetGameChapter(int id, eCONTENT contentType = eCONTENT.NORMAL, bool? bChallenge = null)
    {
        // bChallenge 값 없으면 현재 모드로 판단
        if (!bChallenge.HasValue)
            bChallenge = MatchManager.Instance.IsChallengeMode;

        var chapterDic = GetChapterDic(contentType, bChallenge);
        if (chapterDic != null)
            return GetData(id, chapterDic);
        else
            return null;
    }

    /// <summary>
    /// Returns the chapter_num of the last chapter after sorting, not the number of entries. For
    /// example, if the sorted list ends with a chapter whose chapter_num is 12, the result is 12
    /// however many chapters the list holds. A missing or empty map gives 0.
    /// </summary>
    public int GetGameChapterCount(eCONTENT contentType = eCONTENT.NORMAL, bool? bChallenge = null)
    {
        List<Chapter> chapters = GetGameChapterList(contentType, bChallenge);
        if (chapters == null || chapters.Count == 0)
            return 0;
        
        return chapters[chapters.Count-1].chapter_num;
    }

    /// <summary>
    /// Builds a new list from the chosen map and sorts it with Chapter.CompareSortOrder, or returns
    /// null for a content type with no map. GetGameChapterCount relies on this sorted order to read
    /// the last chapter.
    /// </summary>
    public List<Chapter> GetGameChapterList(eCONTENT contentType = eCONTENT.NORMAL, bool? bChallenge = null)
    {
        // bChallenge 값 없으면 현재 모드로 판단
        if (!bChallenge.HasValue)
            bChallenge = MatchManager.Instance.IsChallengeMode;

        List<Chapter> chapterList = null;

        var chapterDic = GetChapterDic(contentType, bChallenge);
        if (chapterDic != null)
        {
            chapterList = new List<Chapter>(chapterDic.Values);
            chapterList.Sort((x, y) => x.CompareSortOrder(y));
        }
            
        return chapterList;
    }

    /// <summary>
    /// Reads the special map directly, so challenge mode plays no part here.
    /// </summary>
    public Chapter GetSpecialGameChapter(int id)
    {
        return GetData(id, m_SpecialGameChapters);
    }

    public Match GetGameMatch(int id)
    {
        return GetData(id, m_GameMatch);
    }

    public Box GetBox(int id)
    {
        return GetData(id, m_Boxs);
    }

    public Boxitem GetBoxItem(int id)
    {
        return GetData(id, m_BoxItems);
    }

    public Drop GetDrop(int id)
    {
        return GetData(id, m_Drops);
    }

    public Evolution GetEvolution(int id)
    {
        return GetData(id, m_Evolutions);
    }

    /// <summary>
    /// If the exact key is missing, falls back to key minus one. For example, with ranks 1 to 9
    /// stored, GetRank(10) returns rank 9, while GetRank(12) returns null because only key 11 is
    /// tried as the fallback.
    /// </summary>
    public Rank GetRank(int key)
    {
        Rank data = GetData(key, m_Ranks);
        if (data == null)
            data = GetData( key - 1 , m_Ranks ); ;

        return data;
    }

    public Mission GetMission(int key)
    {
        return GetData(key, m_Missions);
    }

    public SMission GetSMission(int key)
    {
        return GetData(key, m_SMissions);
    }

    /// <summary>
    /// Walks the keys in the dictionary's enumeration order and returns the mission at position
    /// idx. The walk is linear in idx, and an idx that is negative or at least the count returns
    /// null.
    /// </summary>
    public SMission GetSMissionIdx(int idx)
    {
        int cnt = 0;
        foreach (var key in m_SMissions.Keys)
        {
            if (cnt == idx)
                return GetSMission(key);
            cnt++;
        }

        return null;
    }

    public int GetSMissionCount()
    {
        return m_SMissions.Count;
    }

    public CMission GetCMission(int key)
    {
        return GetData(key, m_CMissions);
    }

    /// <summary>
    /// Adds up Pl_Req_Exp for ranks 1 through nRank minus one. For example, nRank 4 sums ranks 1, 2
    /// and 3, and nRank 1 or less gives 0. Through GetRank's fallback, a missing rank contributes
    /// the previous rank's value.
    /// </summary>
    public int GetTotalReqExp(int nRank)
    {
        int nTotalReqExp = 0;
        for (int n = 1; n < nRank; ++n)
        {
            Rank rank = GetRank(n);
            if (rank != null)
            {
                nTotalReqExp += rank.Pl_Req_Exp;
            }
        }
        return nTotalReqExp;
    }

    /// <summary>
    /// A DefaultCard of 2 selects the Tutorial2 list, and any other value selects the Tutorial
    /// list. The index is not range-checked and must be below MaxTutorialListCount() for the same
    /// card.
    /// </summary>
    public Tutorial GetTutorialListData(int index)
    {
        if (PlayerAssetManager.Instance.AssetInfo.DefaultCard == 2)
        {
            return m_Tutorial2s[index];
        }
        else
            return m_Tutorials[index];
    }


    public int MaxTutorialListCount()
    {
        if (PlayerAssetManager.Instance.AssetInfo.DefaultCard == 2)
        {
            return m_Tutorial2s.Count;
        }
        else
            return m_Tutorials.Count;
    }


    public Transfer GetTransfer(int id)
    {
        return GetData(id, m_Transfers);
    }

    /// <summary>
    /// Chooses the woman or man list from IsHeroineEve. If idx is past the end it is reset to 0 and
    /// written back through ref, so the caller's counter wraps. For example, with 5 heroines, idx 5
    /// becomes 0. An empty list still throws.
    /// </summary>
    public Heroin GetHeroineByIdx(ref int idx)
    {
        bool bEve = ManagementManager.Instance.IsHeroineEve();
        if (bEve)
        {
            if (m_HeroinWomanList.Count <= idx)
                idx = 0;
            return m_HeroinWomanList[idx];
        }
        else
        {
            if (m_HeroinManList.Count <= idx)
                idx = 0;
            return m_HeroinManList[idx];
        }
    }

    /// <summary>
    /// Wraps the index with a modulo. For example, with 3 entries, idx 7 reads entry 1. An empty
    /// list makes the modulo throw DivideByZeroException.
    /// </summary>
    public Updateheroin GetUpdateHeroinIndex(int idx)
    {
        return m_UpdateHeroinList[idx % m_UpdateHeroinList.Count];
    }

    /// <summary>
    /// Checks whether any prohibited word appears anywhere in str, matching substrings
    /// case-insensitively under the current culture. With title set, words of sort 3 are ignored;
    /// with contents set, words of sort 2 are ignored. When both flags are set, both sorts are
    /// ignored.
    /// </summary>
    public bool IsProhibited(string str, bool title = false, bool contents = false)
    {
        foreach (Prohibit p in m_ProhibitList)
        {
            if (title && p.Prohibit_sort == 3)
                continue;
            if (contents && p.Prohibit_sort == 2)
                continue;
            if (str.IndexOf(p.Prohibit_Word, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each pass finds a case-insensitive match, takes the text exactly as it appears at that
    /// position, and replaces every case-sensitive occurrence of it. The loop repeats until no
    /// match of any casing is left. For example, "Bad bad" with the word "bad" becomes "*** bad"
    /// after the first pass and "*** ***" after the second.
    /// </summary>
    public string RemoveProhibited(string str)
    {
        string retStr = str;
        foreach (Prohibit p in m_ProhibitList)
        {
            while (true)
            {
                int idx = retStr.IndexOf(p.Prohibit_Word, StringComparison.CurrentCultureIgnoreCase);
                if (idx < 0)
                    break;

                retStr = retStr.Replace(retStr.Substring(idx, p.Prohibit_Word.Length), CLEAN_WORD);
            }
        }

        return retStr;
    }

    /// <summary>
    /// A type of 0 reads the A list, and any other type reads the B list. An idx at or past the end
    /// of the chosen list returns null.
    /// </summary>
    public Dailyevent GetDailyEvent(int type, int idx)
    {
        if(type == 0)
        {
            if (idx >= m_DailyEventAList.Count)
                return null;
            return m_DailyEventAList[idx];
        }
        else
        {
            if (idx >= m_DailyEventBList.Count)
                return null;
            return m_DailyEventBList[idx];
        }
    }

    /// <summary>
    /// Plain list index with no range check, so an out-of-range idx throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ReturnUser GetQuietDailyEvent(int idx)
    {
        return m_QuietDailyEventList[idx];
    }

    public List<Vevent> VeventList
    {
        get { return m_VeventList; }
    }

    /// <summary>
    /// Linear scan that returns the first row whose buff_id matches, or null.
    /// </summary>
    public BuffItem GetBuffItem(int nKey)
    {
        foreach (BuffItem buffitem in m_BuffItems)
        {
            if (buffitem.buff_id == nKey)
                return buffitem;
        }
        return null;
    }

    public TaEvent GetTaEvent(int nKey)
    {
        return GetData(nKey, m_TaEvents);
    }

    /// <summary>
    /// Linear scan that returns the first row whose Key matches, or null.
    /// </summary>
    public ArenaBonus GetArenaBonus(int nKey)
    {
        foreach (ArenaBonus arenabonus in m_ArenaBonuses)
        {
            if (arenabonus.Key == nKey)
                return arenabonus;
        }
        return null;
    }

    /// <summary>
    /// Returns the last row in file order. An empty table throws ArgumentOutOfRangeException.
    /// </summary>
    public ArenaBonus GetMaxArenaBonus()
    {
        return m_ArenaBonuses[m_ArenaBonuses.Count - 1];
    }

    public ScenarioMatch GetScenarioMatch(int nKey)
    {
        return GetData(nKey, m_dicStoryEvent);
    }

    /// <summary>
    /// Clears the map first so a rebuild does not hit Dictionary.Add on a key that is already
    /// there. Each typed row is upcast into a new List&lt;GachaTable&gt;; the lists hold the same
    /// row objects as the typed lists.
    /// </summary>
    private void BuildGachaTables()
    {
        m_GachaTables.Clear();
        List<GachaTable> list = new List<GachaTable>();
        foreach (var r in m_GERCs) list.Add(r);
		m_GachaTables.Add(eGachaTable.GERCs, list);

        list = new List<GachaTable>();
        foreach (var r in m_GEGCs) list.Add(r);
        m_GachaTables.Add(eGachaTable.GEGCs, list);
        
        list = new List<GachaTable>();
        foreach (var r in m_GEBCs) list.Add(r);
        m_GachaTables.Add(eGachaTable.GEBCs, list);

        list = new List<GachaTable>();
		foreach (var r in m_GEYCs) list.Add(r);
		m_GachaTables.Add(eGachaTable.GEYCs, list);

		list = new List<GachaTable>();
		foreach (var r in m_GEPCs) list.Add(r);
		m_GachaTables.Add(eGachaTable.GEPCs, list);

        list = new List<GachaTable>();
        foreach (var r in m_GRCs) list.Add(r);
        m_GachaTables.Add(eGachaTable.GRCs, list);

        list = new List<GachaTable>();
        foreach (var r in m_GGCs) list.Add(r);
        m_GachaTables.Add(eGachaTable.GGCs, list);

        list = new List<GachaTable>();
        foreach (var r in m_GBCs) list.Add(r);
        m_GachaTables.Add(eGachaTable.GBCs, list);

		list = new List<GachaTable>();
		foreach (var r in m_GYCs) list.Add(r);
		m_GachaTables.Add(eGachaTable.GYCs, list);

		list = new List<GachaTable>();
		foreach (var r in m_GPCs) list.Add(r);
		m_GachaTables.Add(eGachaTable.GPCs, list);
    }

    /// <summary>
    /// Regroups the collections by element and also links items to their evolution targets. Both
    /// steps read fully loaded data, which is why AllLoadResourceXml calls this only after the
    /// Collections and Items tables.
    /// </summary>
    private void BuildCollectionListByElement()
    {
        m_CollectionListByElement.Clear();
        // Creating a list for every enum value first means GetCollectionList finds an entry even
        // for an element that has no collections.
        foreach (eColElement element in Enum.GetValues(typeof(eColElement)))
            m_CollectionListByElement.Add(element, new List<Collection>());
        
        // A Col_Color that is not a defined enum value has no list here, and the indexer throws
        // KeyNotFoundException.
        foreach (var col in m_Collections.Values)
            m_CollectionListByElement[col.Col_Color].Add(col);

        // Orders each element's list by ascending Col_order.
        foreach (var list in m_CollectionListByElement.Values)
            list.Sort((a, b) => a.Col_order < b.Col_order ? -1 : 1);
        
        // For each item with a nonzero It_Evolution whose target item is unique, sets a link in
        // both directions: item.EvolUniqueItem points to the target, and the target's BaseRareItem
        // points back to the item.
        foreach (var item in m_Items.Values)
        {
            if (item.It_Evolution != 0)
            {
                var evolUniqueItem = GetItem(item.It_Evolution);
                if (evolUniqueItem.IsUnique)
                {
                    item.EvolUniqueItem = evolUniqueItem;
                    evolUniqueItem.BaseRareItem = item;
                }
            }
        }
    }

    /// <summary>
    /// For example, packages with loop times 0, 24 and 7 give a DailyPackageCount of 2. This must
    /// run after the packages table is loaded.
    /// </summary>
    private void CalcDailyPackageCount()
    {
        int cnt = 0;
        foreach (var package in m_Packages.Values)
        {
            if (package.package_loop_time > 0)
                cnt++;
        }

        DailyPackageCount = cnt;
    }

    /// <summary>
    /// Groups the rows by Sl_category cast to int, keeping file order within each group. For
    /// example, rows a, b and c with categories 1, 2 and 1 give {1: [a, c], 2: [b]}.
    /// </summary>
    private void BuildSelectItems()
    {
        m_SelectItemDic.Clear();
        List<Select> items = null;
        foreach (var select in m_SelectItemList)
        {
            if (m_SelectItemDic.ContainsKey((int)select.Sl_category))
                items = m_SelectItemDic[(int)select.Sl_category];
            else
            {
                items = new List<Select>();
                m_SelectItemDic.Add((int)select.Sl_category, items);
            }
            items.Add(select);
        }
    }

    /// <summary>
    /// Valid only after BuildCollectionListByElement has run. Before then the map is empty and the
    /// indexer throws.
    /// </summary>
    public List<Collection> GetCollectionList(eColElement element)
    {
        return m_CollectionListByElement[element];
    }

    public Collection GetCollection(int id)
    {
        return GetData(id, m_Collections);
    }

    /// <summary>
    /// Counts, across every element list, the player slots whose Col_Player_N is nonzero. For
    /// example, two collections with slot values {5, 0, 7} and {0, 3} count 3.
    /// </summary>
    public int GetTotalCollectionCardCount()
    {
        int cnt = 0;
        foreach (var list in m_CollectionListByElement.Values)
        {
            foreach (var col in list)
            {
                for (int i = 0; i < col.ColPlayerInfoList.Length; ++i)
                {
                    if (col.ColPlayerInfoList[i].Col_Player_N != 0)
                        ++cnt;
                }
            }
        }

        return cnt;
    }

    /// <summary>
    /// Returns the team text of the first collection, in enumeration order, that contains the
    /// character. Returns an empty string when no collection does.
    /// </summary>
    public string GetCollectionTeamName(int charNum)
    {
        foreach (var col in m_Collections)
        {
            if (col.Value.HasPlayer(charNum))
                return GetText(col.Value.Col_Team_Id_Symbol);
        }

        return string.Empty;
    }

    public CReward GetCReward(int index)
    {
        return m_CRewardList[index];
    }

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes its maximum, so the index runs from 0
    /// to Count minus one. An empty list gives index 0 and throws.
    /// </summary>
    public LtCharacter GetRandomLtCharacter()
    {
        return m_LtCharacterList[UnityEngine.Random.Range(0, m_LtCharacterList.Count)];
    }

    public List<Gold> GetPurchaseGoldList()
    {
        return m_PurchaseGoldList;
    }

    /// <summary>
    /// Plain index into the list, so an out-of-range index throws.
    /// </summary>
    public Gold GetPurchaseGold(int index)
    {
        return m_PurchaseGoldList[index];
    }

    public crystal GetPurchaseCash(int id)
    {
        return GetData(id, m_Crystals);
    }

    /// <summary>
    /// Matches on product_id with a linear scan and returns the first hit in dictionary enumeration
    /// order, or null.
    /// </summary>
    public crystal GetPurchaseCash(string pid)
    {
        foreach (var crystal in m_Crystals.Values)
        {
            if (crystal.product_id == pid)
                return crystal;
        }

        return null;
    }

    /// <summary>
    /// Returns the first crystal, in dictionary enumeration order, that reports IsGiftBox, or null.
    /// </summary>
    public crystal GetPurchaseCashGiftBox()
    {
        foreach (var crystal in m_Crystals.Values)
        {
            if (crystal.IsGiftBox)
                return crystal;
        }

        return null;
    }

    public crystal GetPurchaseCashBeginnerPackage()
    {
        foreach (var crystal in m_Crystals.Values)
        {
            if (crystal.IsBeginnerPackage)
                return crystal;
        }

        return null;
    }

    /// <summary>
    /// Builds a new list of the normal cash items and sorts it with crystal.CompareSortOrder, so
    /// the caller can change it without touching the table.
    /// </summary>
    public List<crystal> GetPurchaseCashNormalItems()
    {
        List<crystal> items = new List<crystal>();
        foreach (var crystal in m_Crystals.Values)
        {
            if (crystal.IsNormalCashItem)
                items.Add(crystal);
        }
        items.Sort((x, y) => x.CompareSortOrder(y));
        return items;
    }

    /// <summary>
    /// Collects crystal_product from every crystal, including gift-box and beginner entries, into a
    /// new array in dictionary enumeration order.
    /// </summary>
    public string[] GetPurchaseCashPIDList()
    {
        List<string> list = new List<string>();

        foreach ( var crystal in m_Crystals.Values )
        {
            list.Add( crystal.crystal_product );
        }

        return list.ToArray();
    }

    
    public package GetPackage(int id)
    {
        return GetData(id, m_Packages);
    }

    public GachaEvent GetGachaEvent(int id)
    {
        return GetData(id, m_GachaEvents);
    }

    /// <summary>
    /// Converts the table's card ids into characters. Without orMore, it keeps only an exact rarity
    /// match and preserves table order. With orMore, it keeps that rarity and above and sorts
    /// highest first. For example, rarity 3 with orMore gives the 5s, then the 4s, then the 3s.
    /// </summary>
    public List<Character> GetGachaTable(eGachaTable table, int rarity, bool orMore = false)
    {
        List<GachaTable> gachaTable = GetData(table, m_GachaTables);
        List<Character> list = new List<Character>();

        for (int i = 0; i < gachaTable.Count; i++)
        {
            Character character = GetCharacter(gachaTable[i].Gacha_CardID);

            if (character.Ch_Value == rarity)
            {
                list.Add(character);
            }
            else if(orMore && character.Ch_Value >= rarity)
            {
                list.Add(character);
            }
        }

        if (orMore)
        {
            list.Sort(DescendingRarity);
        }

        return list;
    }

    /// <summary>
    /// Comparison for List.Sort that places the higher Ch_Value first.
    /// </summary>
    private int DescendingRarity(Character a, Character b)
    {
        return (a.Ch_Value > b.Ch_Value) ? -1 : 1;
    }

    public Item GetItem(int id)
    {
        return GetData(id, m_Items);
    }

    /// <summary>
    /// Copies the item references into a new array, so resizing or reassigning the array does not
    /// affect m_Items.
    /// </summary>
    public Item[] GetItems()
    {
        Item[] items = new Item[m_Items.Count];
        m_Items.Values.CopyTo(items, 0);
        return items;    
    }

    public PvpRewardLink GetPVPRewardItem(int nIndex)
    {
        // Plain list index with no range check.
        return m_PVPRewards[nIndex];
    }

    public Pvpseason GetPVPSeasonInfo(int id)
    {
        return GetData(id, m_PVPseasons);
    }

    public StEvent GetStEvent(int id)
    {
        return GetData(id, m_StEvents);
    }

    public Vipstore GetVipStore(int id)
    {
        return GetData(id, m_VipStores);
    }

    public List<Select> GetSelectItems(int category)
    {
        return GetData(category, m_SelectItemDic);
    }

    public CharacterCh GetCharacterCh(int id)
    {
        return GetData(id, m_CharacterChs);
    }

    public EffectDB GetEffectDB(eCnEffect effectType)
    {
        return GetData(effectType, m_EffectDBs);
    }

    /// <summary>
    /// Loads the update-scene texts and heroines from Resources/DB. Texts loaded here keep their
    /// entries when the full Texts table loads later, because the dictionary loader skips keys that
    /// are already present. The list loader appends, so each call adds the heroine rows again.
    /// </summary>
    public void LoadUpdateSceneXml()
    {
        LoadResourceXml<Text, int>("UpdateTexts", m_Texts, "DB");
        LoadResourceXml<Updateheroin, int>("Updateheroins", m_UpdateHeroinList, "DB");
    }

    /// <summary>
    /// Parses a text asset supplied by the caller straight into m_Texts, with the same skipping of
    /// duplicate keys.
    /// </summary>
    public void LoadUpdateSceneTextXML(TextAsset xmlAsset)
    {
        LoadResourceXml<Text, int>(xmlAsset, m_Texts);
    }

    public void LoadUpdateSceneHeroinXML(TextAsset xmlAsset)
    {
        LoadResourceXml<Updateheroin, int>(xmlAsset, m_UpdateHeroinList);
    }

    /// <summary>
    /// Stores the action before checking IsLoaded, so the latest call's action replaces any earlier
    /// one that is still pending. Each LoadXml call only starts a coroutine, and completion arrives
    /// later through CheckCompleteAllLoad.
    /// </summary>
    public void LoadAllXml(System.Action EndLoadAction = null) 
    {
        m_EndLoadAction = EndLoadAction;

        // A repeated call only re-runs the completion check. If every flag is already set, that
        // check fires the new action straight away.
        if (IsLoaded)
        {
            CheckCompleteAllLoad();
            return;
        }

        Debug.Log("LoadAllXml");

		// Set before any loader starts, so a second call made while loading is still in progress
		// takes the early branch instead of starting duplicate loads.
		IsLoaded = true;
        {
            // Each call only starts a coroutine, so the tables fill later and in an order this
            // method does not control.
            LoadXml<Prohibit, string>("Prohibits", m_ProhibitList, DBManager.eDB.PROHIBIT);
            LoadXml<Position, eChExpertPosition>("Positions", m_Positions, DBManager.eDB.POSITION);
            LoadXml<Character, int>("Characters", m_Characters, DBManager.eDB.CHARACTER);
            LoadXml<Skill, int>("Skills", m_Skills, DBManager.eDB.SKILL);
            LoadXml<Text, int>("Texts", m_Texts, DBManager.eDB.TEXT);
            LoadXml<Chapter, int>("Chapters", m_GameChapters, DBManager.eDB.CHAPTER);
            LoadXml<SChapter, int>("SChapters", schapters, DBManager.eDB.SCHAPTER);
            LoadXml<HChapter, int>("HChapters", hchapters, DBManager.eDB.HCHAPTER);
            LoadXml<Match, int>("Matchs", m_GameMatch, DBManager.eDB.MATCH);
            LoadXml<SMatch, int>("SMatchs", smatchs, DBManager.eDB.SMATCH);
            LoadXml<HMatch, int>("HMatchs", hmatchs, DBManager.eDB.HMATCH);
            LoadXml<RMatch, int>("RMatchs", rmatchs, DBManager.eDB.RMATCH);
            LoadXml<CMatch, int>("CMatchs", cmatchs, DBManager.eDB.CMATCH);
            // Runs as soon as the calls above have started their coroutines, which can be before
            // those tables have been parsed.
            HandleGenerator.Instance.Refresh();
            TeamFormationManager.Instance.CurTeamIdx = TeamFormations.CurTeamIdxStatic;
            LoadXml<Box, int>("Boxs", m_Boxs, DBManager.eDB.BOX);
            LoadXml<Boxitem, int>("Boxitems", m_BoxItems, DBManager.eDB.BOXITEM);
            LoadXml<Drop, int>("Drops", m_Drops, DBManager.eDB.DROP);
            LoadXml<Evolution, int>("Evolutions", m_Evolutions, DBManager.eDB.EVOLUTION);
            LoadXml<Rank, int>("Ranks", m_Ranks, DBManager.eDB.RANK);
            LoadXml<Mission, int>("Missions", m_Missions, DBManager.eDB.MISSION);
            LoadXml<SMission, int>("SMissions", m_SMissions, DBManager.eDB.SMISSION);
            LoadXml<CMission, int>("CMissions", m_CMissions, DBManager.eDB.CMISSION);
            LoadXml<Tutorial, int>("Tutorials", m_Tutorials, DBManager.eDB.TUTORIAL_MAN);
            LoadXml<Tutorial2, int>("Tutorial2s", m_Tutorial2s, DBManager.eDB.TUTORIAL_WOMAN);
            LoadXml<Transfer, int>("Transfers", m_Transfers, DBManager.eDB.TRANSFER);
            LoadXml<Heroin, int>("Heroins", m_HeroinManList, DBManager.eDB.HEROIN_MAN);
            LoadXml<Heroin2, int>("Heroin2s", m_HeroinWomanList, DBManager.eDB.HEROIN_WOMAN);
            LoadXml<DailyeventA, int>("DailyeventAs", m_DailyEventAList, DBManager.eDB.DAILYEVENT_A);
            LoadXml<DailyeventB, int>("DailyeventBs", m_DailyEventBList, DBManager.eDB.DAILYEVENT_B);
            LoadXml<ReturnUser, int>("ReturnUsers", m_QuietDailyEventList, DBManager.eDB.RETURNUSER);
            LoadXml<Vevent, int>("Vevents", m_VeventList, DBManager.eDB.VEVENT);
            LoadXml<Collection, int>("Collections", m_Collections, DBManager.eDB.COLLECTION);
            LoadXml<CReward, int>("CRewards", m_CRewardList, DBManager.eDB.CREWARD);
            LoadXml<LtCharacter, int>("LtCharacters", m_LtCharacterList, DBManager.eDB.LTCHARACTER);
            LoadXml<Gold, int>("Golds", m_PurchaseGoldList, DBManager.eDB.GOLD);
            LoadXml<crystal, int>("crystals", m_Crystals, DBManager.eDB.CRYSTAL);
            LoadXml<package, int>("packages", m_Packages, DBManager.eDB.PACKAGE);
            LoadXml<GachaEvent, int>("GachaEvents", m_GachaEvents, DBManager.eDB.GACHA_EVENT);
            LoadXml<GERC, int>("GERCs", m_GERCs, DBManager.eDB.GERC);
            LoadXml<GEGC, int>("GEGCs", m_GEGCs, DBManager.eDB.GEGC);
            LoadXml<GEBC, int>("GEBCs", m_GEBCs, DBManager.eDB.GEBC);
            LoadXml<GEYC, int>("GEYCs", m_GEYCs, DBManager.eDB.GEYC);
            LoadXml<GEPC, int>("GEPCs", m_GEPCs, DBManager.eDB.GEPC);
            LoadXml<GRC, int>("GRCs", m_GRCs, DBManager.eDB.GRC);
            LoadXml<GGC, int>("GGCs", m_GGCs, DBManager.eDB.GGC);
            LoadXml<GBC, int>("GBCs", m_GBCs, DBManager.eDB.GBC);
            LoadXml<GYC, int>("GYCs", m_GYCs, DBManager.eDB.GYC);
            LoadXml<GPC, int>("GPCs", m_GPCs, DBManager.eDB.GPC);
            LoadXml<Item, int>("Items", m_Items, DBManager.eDB.ITEM);
			LoadXml<ItemCollection, int>("ItemCollections", m_ItemCollections, DBManager.eDB.ITEM_COLLECTION);
            LoadXml<ItemAddOpt, int>("ItemAddOpts", m_ItemAddOpts, DBManager.eDB.ITEM_ADDOPTS);
            LoadXml<Enchant, int>("Enchants", m_Enchants, DBManager.eDB.ITEM_ENCHANT);
            LoadXml<PvpRewardLink, int>("PvpRewardLinks", m_PVPRewards, DBManager.eDB.PVPREWARD);
            LoadXml<StEvent, int>("StEvents", m_StEvents, DBManager.eDB.STEVENT);
            LoadXml<BuffItem, int>("BuffItems", m_BuffItems, DBManager.eDB.BUFFITEM);
            LoadXml<TaEvent, int>("TaEvents", m_TaEvents, DBManager.eDB.TEAM_AFFECTION);
            LoadXml<ArenaBonus, int>("ArenaBonuss", m_ArenaBonuses, DBManager.eDB.ARENABONUS);
            LoadXml<Pvpseason, int>("Pvpseasons", m_PVPseasons, DBManager.eDB.PVPSEASON);
            LoadXml<Selena, int>("Selenas", m_Selenas, DBManager.eDB.SELENA);
            LoadXml<EventBox, int>("EventBoxs", m_EventBoxs, DBManager.eDB.EVENTBOX);
            LoadXml<Justenc, int>("Justencs", m_JustEncs, DBManager.eDB.JUSTENCS);
            LoadXml<Vipstore, int>("Vipstores", m_VipStores, DBManager.eDB.VIP_STORE);
            LoadXml<Select, int>("Selects", m_SelectItemList, DBManager.eDB.SELECT);
            LoadXml<CharacterCh, int>("CharacterChs", m_CharacterChs, DBManager.eDB.CHARACTER_CH);
            LoadXml<EffectDB, eCnEffect>("EffectDBs", m_EffectDBs, DBManager.eDB.EFFECT_DB);
            LoadXml<TextStory, int>("TextStorys", m_TextStorys, DBManager.eDB.TEXTSTORY);
        }
        // Checks once after every loader has been started. If any table is still pending, it just
        // logs the first pending eDB and returns.
        CheckCompleteAllLoad();
    }

    //==============================================================================
    // Download XML
    public void LoadXml<T, K>(string xmlFileName, Dictionary<K, T> outDic, DBManager.eDB DBType) where T : IData<K>
    {
        // Starts the loader on this MonoBehaviour. The download fallback calls back into this
        // method to retry once the file has been fetched.
        StartCoroutine(XmlLoadCoroutine<T ,K>(xmlFileName, outDic, DBType));
    }

    System.Collections.IEnumerator XmlLoadCoroutine<T, K>(string xmlFileName, Dictionary<K, T> outDic, DBManager.eDB DBType) where T : IData<K>
    {
        // Throttle: waits frame by frame until fewer than five loaders hold a slot, then takes
        // one.
        while (multyLoadCnt >= MAX_multyLoadCnt)
            yield return null;
		++multyLoadCnt;
        TextAsset xmlAsset = null;

        // The hash of the file name is the key in the bundle registry. LoadXmlAsset registers
        // under the same hash, which is why the lookup is repeated after it returns.
        int nKey = xmlFileName.GetHashCode();
        AssetBundleBase AssetBase = AssetBundleManager.Instance.GetAssetBundle(nKey);

        if (AssetBase == null)
        {
            // Tries to build the bundle from locally held bytes, then checks the registry again.
            yield return StartCoroutine(LoadXmlAsset(xmlFileName));
            AssetBase = AssetBundleManager.Instance.GetAssetBundle(nKey);
        }

        // Still no bundle. A download object is created whose callback restarts this table's load,
        // and the table's flag stays false, so completion waits for the retry.
        if (AssetBase == null)
        {
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", xmlFileName));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, xmlFileName, () =>
            {
				LoadXml<T, K>(xmlFileName, outDic, DBType);
            }, false);
			// Frees the slot before leaving so the loaders waiting in the throttle can go ahead
			// while the download runs.
			--multyLoadCnt;
            yield break;
        }
        // Parsing
        xmlAsset = AssetBase.ThisAssetBundle.mainAsset as TextAsset;
        // Parses straight into the target map. Rows whose key is already present are logged and
        // skipped.
        LoadResourceXml<T, K>(xmlAsset, outDic);
        AssetBundleManager.Instance.DestroyAssetBundle(xmlAsset.name);
        // Raised only after parsing succeeds. CustomParseXml rethrows on a parse error, which ends
        // this coroutine before the flag is set.
        m_arLoadComplete[(int)DBType] = true;
        
		--multyLoadCnt;
        // The loader that raises the last missing flag is the one whose check performs the merge.
        CheckCompleteAllLoad();
    }

    public void LoadXml<T, K>(string xmlFileName, List<T> outList, DBManager.eDB DBType) where T : IData<K>
    {
        StartCoroutine(XmlLoadCoroutineList<T, K>(xmlFileName, outList, DBType));
    }

    /// <summary>
    /// Same flow as the dictionary loader above, except that rows are appended to the list with no
    /// duplicate check.
    /// </summary>
    System.Collections.IEnumerator XmlLoadCoroutineList<T, K>(string xmlFileName, List<T> outList, DBManager.eDB DBType) where T : IData<K>
    {
        while (multyLoadCnt >= MAX_multyLoadCnt)
            yield return null;
		++multyLoadCnt;

        TextAsset xmlAsset = null;

        int nKey = xmlFileName.GetHashCode();
        AssetBundleBase AssetBase = AssetBundleManager.Instance.GetAssetBundle(nKey);

        if (AssetBase == null)
        {
            yield return StartCoroutine(LoadXmlAsset(xmlFileName));
            AssetBase = AssetBundleManager.Instance.GetAssetBundle(nKey);
        }

        if (AssetBase == null)
        {	
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", xmlFileName));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, xmlFileName, () =>
            {
				LoadXml<T, K>(xmlFileName, outList, DBType);
            }, false);
			--multyLoadCnt;
            yield break;
        }
        xmlAsset = AssetBase.ThisAssetBundle.mainAsset as TextAsset;
        LoadResourceXml<T, K>(xmlAsset, outList);
        AssetBundleManager.Instance.DestroyAssetBundle(xmlAsset.name);
        m_arLoadComplete[(int)DBType] = true;

		--multyLoadCnt;
        CheckCompleteAllLoad();
    }

    /// <summary>
    /// Builds an asset bundle from the bytes the bundle manager holds for this file name and
    /// registers it under the name's hash. Creation is asynchronous, so callers yield on this
    /// coroutine before looking the bundle up again.
    /// </summary>
    System.Collections.IEnumerator LoadXmlAsset(string xmlFileName) 
    {
        byte[] XmlAssetBytes = AssetBundleManager.Instance.GetAssetBundleBytes(xmlFileName);
        // With no bytes, nothing is registered, so the caller's second lookup finds no bundle and
        // falls back to a download.
        if (XmlAssetBytes == null)
            yield break;

        // When Util.IsEncAsset reports the bytes as encrypted, they are decrypted in place before
        // the bundle is built.
        if (Util.IsEncAsset(XmlAssetBytes))
        {
            Debug.Log("Enc Text " + xmlFileName);
            Cipher.Instance.DecrpytAssetSelf(ref XmlAssetBytes);
        }
        
        // AssetBundle.CreateFromMemory runs asynchronously. The loop yields one frame at a time
        // until the request reports isDone.
        AssetBundleCreateRequest CreateAsset = AssetBundle.CreateFromMemory(XmlAssetBytes);
        while (!CreateAsset.isDone)
        {
            yield return null;
        }

        if (CreateAsset.assetBundle != null)
        {
            TextAsset xmlAsset = CreateAsset.assetBundle.mainAsset as TextAsset;
        }

        // Registers under the file-name hash, the same key the XML loaders use for their lookup.
        int nKey = xmlFileName.GetHashCode() ;
        AssetBundleManager.Instance.AddBundle(nKey, xmlFileName, CreateAsset.assetBundle, null);
    }

    //==============================================================================
    // Load xml inside of the file
    public void AllLoadResourceXml(System.Action EndLoadAction = null) 
    {
        m_EndLoadAction = EndLoadAction;

        // When already loaded, the call returns without invoking the action. The action stays in
        // m_EndLoadAction until a later completion check fires it.
        if (IsLoaded)
            return;

        Debug.Log("AllLoadResourceXml");

		IsLoaded = true;
        {
            LoadResourceXml<Prohibit, string>("Prohibits", m_ProhibitList);
            LoadResourceXml<Position, eChExpertPosition>("Positions", m_Positions);
            LoadResourceXml<Character, int>("Characters", m_Characters);
            LoadResourceXml<Skill, int>("Skills", m_Skills);
            LoadResourceXml<Text, int>("Texts", m_Texts);
            LoadResourceXml<Chapter, int>("Chapters", m_GameChapters);
            LoadResourceXml<SChapter, int>("SChapters", schapters);
            // Merges right after the staging table loads. The ContainsKey guard keeps the entry
            // that is already present when a key repeats, so a collision is skipped instead of
            // throwing as it would in CheckCompleteAllLoad's merge.
            foreach (var chap in schapters.Values)
            {
                if (!m_SpecialGameChapters.ContainsKey(chap.Key))
                    m_SpecialGameChapters.Add(chap.Key, chap);
            }
            LoadResourceXml<HChapter, int>("HChapters", hchapters);
            foreach (var chap in hchapters.Values)
            {
                if (!m_ChallengeGameChapters.ContainsKey(chap.Key))
                    m_ChallengeGameChapters.Add(chap.Key, chap);
            }
            LoadResourceXml<Match, int>("Matchs", m_GameMatch);
            LoadResourceXml<SMatch, int>("SMatchs", smatchs);
            foreach (var match in smatchs.Values)
            {
                if (!m_GameMatch.ContainsKey(match.Key))
                    m_GameMatch.Add(match.Key, match);
            }
            LoadResourceXml<HMatch, int>("HMatchs", hmatchs);
            foreach (var match in hmatchs.Values)
            {
                if (!m_GameMatch.ContainsKey(match.Key))
                    m_GameMatch.Add(match.Key, match);
            }
            LoadResourceXml<RMatch, int>("RMatchs", rmatchs);
            foreach (var match in rmatchs.Values)
            {
                if (!m_GameMatch.ContainsKey(match.Key))
                    m_GameMatch.Add(match.Key, match);
            }
            LoadResourceXml<CMatch, int>("CMatchs", cmatchs);
            foreach (var match in cmatchs.Values)
            {
                if (!m_GameMatch.ContainsKey(match.Key))
                    m_GameMatch.Add(match.Key, match);
            }
            // Runs after the chapter and match maps are fully merged, since loading here is
            // synchronous.
            HandleGenerator.Instance.Refresh();
            TeamFormationManager.Instance.CurTeamIdx = TeamFormations.CurTeamIdxStatic;
            LoadResourceXml<Box, int>("Boxs", m_Boxs);
            LoadResourceXml<Boxitem, int>("Boxitems", m_BoxItems);
            LoadResourceXml<Drop, int>("Drops", m_Drops);
            LoadResourceXml<Evolution, int>("Evolutions", m_Evolutions);
            LoadResourceXml<Rank, int>("Ranks", m_Ranks);
            LoadResourceXml<Mission, int>("Missions", m_Missions);
            LoadResourceXml<SMission, int>("SMissions", m_SMissions);
            LoadResourceXml<CMission, int>("CMissions", m_CMissions);
            LoadResourceXml<Tutorial, int>("Tutorials", m_Tutorials);
            LoadResourceXml<Tutorial2, int>("Tutorial2s", m_Tutorial2s);
            LoadResourceXml<Transfer, int>("Transfers", m_Transfers);
            LoadResourceXml<Heroin, int>("Heroins", m_HeroinManList);
            LoadResourceXml<Heroin2, int>("Heroin2s", m_HeroinWomanList);
            LoadResourceXml<DailyeventA, int>("DailyeventAs", m_DailyEventAList);
            LoadResourceXml<DailyeventB, int>("DailyeventBs", m_DailyEventBList);
            LoadResourceXml<ReturnUser, int>("ReturnUsers", m_QuietDailyEventList);
            LoadResourceXml<Vevent, int>("Vevents", m_VeventList);
            LoadResourceXml<Collection, int>("Collections", m_Collections);
            LoadResourceXml<Item, int>("Items", m_Items);
            LoadResourceXml<ItemCollection, int>("ItemCollections", m_ItemCollections);
            LoadResourceXml<ItemAddOpt, int>("ItemAddOpts", m_ItemAddOpts);
            LoadResourceXml<Enchant, int>("Enchants", m_Enchants);
            
            // Must come after Collections and Items, because it groups collections and links items
            // to their evolution targets.
            BuildCollectionListByElement();

            LoadResourceXml<CReward, int>("CRewards", m_CRewardList);
            LoadResourceXml<LtCharacter, int>("LtCharacters", m_LtCharacterList);
            LoadResourceXml<Gold, int>("Golds", m_PurchaseGoldList);
            LoadResourceXml<crystal, int>("crystals", m_Crystals);
            LoadResourceXml<package, int>("packages", m_Packages);
            // Counts only after the packages table has been parsed, on the line above.
            CalcDailyPackageCount();
            LoadResourceXml<GachaEvent, int>("GachaEvents", m_GachaEvents);
            LoadResourceXml<GERC, int>("GERCs", m_GERCs);
            LoadResourceXml<GEGC, int>("GEGCs", m_GEGCs);
            LoadResourceXml<GEBC, int>("GEBCs", m_GEBCs);
            LoadResourceXml<GEYC, int>("GEYCs", m_GEYCs);
            LoadResourceXml<GEPC, int>("GEPCs", m_GEPCs);
            LoadResourceXml<GRC, int>("GRCs", m_GRCs);
            LoadResourceXml<GGC, int>("GGCs", m_GGCs);
            LoadResourceXml<GBC, int>("GBCs", m_GBCs);
            LoadResourceXml<GYC, int>("GYCs", m_GYCs);
            LoadResourceXml<GPC, int>("GPCs", m_GPCs);
            // Needs all ten typed gacha lists above to be loaded.
            BuildGachaTables();

		    LoadResourceXml<PvpRewardLink, int>("PvpRewardLinks", m_PVPRewards);
			LoadResourceXml<StEvent, int>("StEvents", m_StEvents);
            LoadResourceXml<BuffItem, int>("BuffItems", m_BuffItems);
            LoadResourceXml<TaEvent, int>("TaEvents", m_TaEvents);
            LoadResourceXml<ArenaBonus, int>("ArenaBonuss", m_ArenaBonuses);
            LoadResourceXml<Pvpseason, int>("Pvpseasons", m_PVPseasons);
            LoadResourceXml<Selena, int>("Selenas", m_Selenas);
            LoadResourceXml<EventBox, int>("EventBoxs", m_EventBoxs);
            LoadResourceXml<Justenc, int>("Justencs", m_JustEncs);
            LoadResourceXml<Vipstore, int>("Vipstores", m_VipStores);
            LoadResourceXml<Select, int>("Selects", m_SelectItemList);

            LoadResourceXml<CharacterCh, int>("CharacterChs", m_CharacterChs);
            LoadResourceXml<EffectDB, eCnEffect>("EffectDBs", m_EffectDBs);

            LoadResourceXml<TextStory, int>("TextStorys", m_TextStorys);
            // Text-story rows become ordinary texts under the same key, and an existing text wins.
            // The staging map is cleared but not set to null.
            foreach(var r in m_TextStorys.Values)
            {
                if (!m_Texts.ContainsKey(r.Key))
                {
                    m_Texts.Add(r.Key,(Text)r);
                }
            }
            m_TextStorys.Clear();

            // Groups the Select rows loaded above into m_SelectItemDic by category.
            BuildSelectItems();
            
            // Marks every table complete, so GetRateLoadXml reports 1 and CheckCompleteAllLoad
            // sees everything as done.
            int length = m_arLoadComplete.Length;
            for (int i = 0; i < length; i++)
            {
                m_arLoadComplete[i] = true;
            }
            // Takes the chapter_id of the last chapter enumerated; an empty table leaves 0.
            LastChapterId = 0;
            foreach (var r in m_GameChapters.Values)
                LastChapterId = r.chapter_id;

            LastHChapterId = 0;
            foreach (var r in hchapters.Values)
                LastHChapterId = r.chapter_id;

            // Counts the CMatch rows one by one; the result equals the number of entries in
            // cmatchs.
            MaxCMatchCount = 0;
            foreach (var r in cmatchs.Values)
                MaxCMatchCount++;

            // Called directly and then cleared, so it runs once for this load.
            if (m_EndLoadAction != null)
            {
                m_EndLoadAction();
                m_EndLoadAction = null;
            }
        }
    }

    /// <summary>
    /// Loads Resources/&lt;path&gt;/&lt;xmlFileName&gt;, with path defaulting to "DB". A missing
    /// resource gives null, and the overload below then returns without adding anything.
    /// </summary>
    public void LoadResourceXml<T, K>(string xmlFileName, Dictionary<K, T> outDic, string path = "DB")
        where T : IData<K> 
    {
        TextAsset xmlAsset = Resources.Load(path + "/" + xmlFileName) as TextAsset;
        LoadResourceXml<T, K>(xmlAsset, outDic);
    }

    public void LoadResourceXml<T, K>(TextAsset xmlAsset, Dictionary<K, T> outDic)
        where T : IData<K> 
    {
        // Unity's bool conversion treats both a null asset and a destroyed one as false.
        if (!xmlAsset)
            return;
        XmlDBHandler<T, K> handler = CustomParseXml<T, K>(xmlAsset);
        foreach (T item in handler.DataList)
        {
            // A key that is already present keeps its first row. The duplicate is only logged, so
            // the table that loads first wins a collision.
            if (outDic.ContainsKey(item.Key))
            {
                // Text keys are hashes, so the log shows the row's symbol string instead, which is
                // easier to find in the file.
                if (item is Text)
                {
                    Debug.Log(string.Format("Already exist - {0} {1}", item.GetType().Name, (item as Text).Text_ID_Symbol.GetStrSafe()));
                }
                else
                {
                    Debug.Log(string.Format("Already exist - {0} {1}", item.GetType().Name, item.Key));
                }
            }
            else
            {
                outDic.Add(item.Key, item);
            }
        }
    }

    public void LoadResourceXml<T, K>(string xmlFileName, List<T> outList, string path = "DB") 
        where T : IData<K> 
    {
        TextAsset xmlAsset =  Resources.Load(path + "/" + xmlFileName) as TextAsset;
        LoadResourceXml<T, K>(xmlAsset, outList);
    }

    /// <summary>
    /// Appends every parsed row in file order. Keys are ignored, so duplicates are kept and a
    /// second load doubles the list.
    /// </summary>
    public void LoadResourceXml<T,K>(TextAsset xmlAsset, List<T> outList) 
        where T: IData<K>
    {
        if (!xmlAsset)
            return;
        XmlDBHandler<T,K> handler = CustomParseXml<T,K>(xmlAsset);
        outList.AddRange(handler.DataList);
    }

    /// <summary>
    /// Runs SmallXmlParser over the asset's bytes, and XmlDBHandler collects the parsed rows in its
    /// DataList.
    /// </summary>
    private XmlDBHandler<T, K> CustomParseXml<T, K>(TextAsset xmlAsset) where T : IData<K>
    {
        try
        {
            // Reads the bytes as UTF-8 with byte-order-mark detection turned off and a 4096-byte
            // buffer, through a read-only memory stream over the asset's bytes.
            using (var streamReader = new System.IO.StreamReader(new System.IO.MemoryStream(xmlAsset.bytes, false), Encoding.UTF8, false, 4096))
            {
                XmlDBHandler<T, K> handler = new XmlDBHandler<T, K>();
                var parser = new SmallXmlParser();
                parser.Parse(streamReader, handler);
                parser = null;
                streamReader.Dispose();
                return handler;
            }
        }
        catch (Exception e)
        {
            // Logs the asset's name together with the message and then rethrows, so the load that
            // called it stops.
            Debug.LogError(xmlAsset.name + " " + e.Message);
            throw e;
        }
    }

    /// <summary>
    /// Called after each coroutine load and from LoadAllXml. It reports the first pending table,
    /// and once every flag is set it performs the merge and derived builds, then fires and clears
    /// the end action.
    /// </summary>
    public void CheckCompleteAllLoad()
    {
        bool bComplete = true;
        // Stops at the first pending table and logs its eDB name, so the log shows one blocker per
        // check.
        for (int i = 0; i < m_arLoadComplete.Length; ++i)
        {
            if (m_arLoadComplete[i] == false)
            {
                bComplete = false;
                Debug.Log((DBManager.eDB)i);
                break;
            }
        }

        // Requires completion. Setting the source maps to null at the end is what keeps this
        // block from running a second time.
        if (bComplete && schapters != null)
        {
            // Computed here, before the staging maps are cleared further down, because the
            // HChapter and CMatch values are read from those maps.
            LastChapterId = 0;
            foreach (var r in m_GameChapters.Values)
                LastChapterId = r.chapter_id;

            LastHChapterId = 0;
            foreach (var r in hchapters.Values)
                LastHChapterId = r.chapter_id;

            MaxCMatchCount = 0;
            foreach (var r in cmatchs.Values)
                MaxCMatchCount++;

            // Plain Add throws ArgumentException on a key that is already present, so staging keys
            // must not collide with the main map's keys.
            foreach (var chap in schapters.Values)
                m_SpecialGameChapters.Add(chap.Key, chap);
            foreach (var chap in hchapters.Values)
                m_ChallengeGameChapters.Add(chap.Key, chap);
            foreach (var match in smatchs.Values)
                m_GameMatch.Add(match.Key, match);
            foreach (var match in hmatchs.Values)
                m_GameMatch.Add(match.Key, match);
            foreach (var match in rmatchs.Values)
                m_GameMatch.Add(match.Key, match);
            foreach (var match in cmatchs.Values)
                m_GameMatch.Add(match.Key, match);

            // Text-story rows become texts under the same key, and an existing text keeps its
            // entry.
            foreach (var r in m_TextStorys.Values)
            {
                if (!m_Texts.ContainsKey(r.Key))
                {
                    m_Texts.Add(r.Key, (Text)r);
                }
            }

            // These builds read merged and fully loaded tables, so they have to follow the merge.
            BuildCollectionListByElement();
            BuildGachaTables();
            CalcDailyPackageCount();
            BuildSelectItems();

            schapters.Clear();
            hchapters.Clear();
            smatchs.Clear();
            hmatchs.Clear();
            rmatchs.Clear();
            cmatchs.Clear();
            m_TextStorys.Clear();
            
            schapters = null;
            hchapters = null;
            smatchs = null;
            hmatchs = null;
            rmatchs = null;
            cmatchs = null;
        }

        // Fires whenever everything is complete, even when the merge already ran earlier, so a
        // repeated LoadAllXml still gets its action called.
        if (bComplete && m_EndLoadAction != null)
        {
            m_EndLoadAction();
            m_EndLoadAction = null;
        }
    }

    /// <summary>
    /// Skips the unload when less than three seconds have passed since the last one. For example,
    /// with warnings at 2, 5, 7 and 8.5 seconds after construction, the ones at 5 and 8.5 unload
    /// and the other two are skipped.
    /// </summary>
    public void ReceivedMemoryWarning(string msg)
    {
		if ((DateTime.Now - lstTime ).TotalSeconds < 3.0) 
		{
			Debug.Log ( "ReceivedMemoryWarning Skip");
			return;
		}

		lstTime = DateTime.Now;
		Debug.Log ( "ReceivedMemoryWarning ");
        // Resources.UnloadUnusedAssets frees only assets that nothing references any more.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Share of tables loaded, between 0 and 1. For example, with 65 flags and 13 of them set, it
    /// returns 0.2.
    /// </summary>
    public float GetRateLoadXml()
    {
        int CompleteCnt = 0;
        for (int i = 0; i < m_arLoadComplete.Length; ++i)
        {
            if (m_arLoadComplete[i])
                CompleteCnt++;
        }
        return (float)CompleteCnt / (float)m_arLoadComplete.Length;
    }

    //================================================================================
    // For Scenario XML
    public void LoadScenarioXml(eDEFAULTCARD eDefaultCard)
    {
        // Cleared before the loads are started, so the map can be empty or partly filled until
        // both coroutines finish.
        m_dicStoryEvent.Clear();
        this.LoadScenarioXml<Scenario, int, ScenarioMatch>(eDefaultCard, m_dicStoryEvent);
    }

    /// <summary>
    /// A MAN card also loads MainStoryK and a WOMAN card also loads MainStoryN; MainStoryC is
    /// loaded for every card, and all of them go into the same map.
    /// </summary>
    public void LoadScenarioXml<T, Tk, Ts>(eDEFAULTCARD eCard, Dictionary<Tk, Ts> outDic)
    {
        if (eCard == eDEFAULTCARD.MAN)
            LoadTreeXml<T, Tk, Ts>("MainStoryK", outDic);
        else if (eCard == eDEFAULTCARD.WOMAN)
            LoadTreeXml<T, Tk, Ts>("MainStoryN", outDic);
        // Started while the card-specific load may still be running. Both write into the same
        // dictionary, so a key found in both files makes the reflective Add throw.
        LoadTreeXml<T, Tk, Ts>("MainStoryC", outDic);
    }

    private void LoadTreeXml<T, Tk, Ts>(string xmlFileName, List<Ts> outList)
    {
        StartCoroutine(LoadTreeXmlCoroutine<T, Tk, Ts>(xmlFileName, outList));
    }

    private void LoadTreeXml<T, Tk, Ts>(string xmlFileName, Dictionary<Tk, Ts> outDic)
    {
        StartCoroutine(LoadTreeXmlCoroutine<T, Tk, Ts>(xmlFileName, outDic));
    }

    /// <summary>
    /// The tree loaders use neither the throttle nor the load flags, so they have no effect on
    /// CheckCompleteAllLoad or GetRateLoadXml.
    /// </summary>
    System.Collections.IEnumerator LoadTreeXmlCoroutine<T, Tk, Ts>(string xmlFileName, List<Ts> outList)
    {
        AssetBundleBase AssetBase = AssetBundleManager.Instance.GetAssetBundle(xmlFileName);
        if (AssetBase == null)
        {
            yield return StartCoroutine(LoadXmlAsset(xmlFileName));
            AssetBase = AssetBundleManager.Instance.GetAssetBundle(xmlFileName);
        }

        // A download whose callback restarts this file's tree load.
        if (AssetBase == null)
        {
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", xmlFileName));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, xmlFileName, () =>
            {
                LoadTreeXml<T, Tk, Ts>(xmlFileName, outList);
            }, false);

            yield break;
        }
        // Parsing
        TextAsset xmlAsset = AssetBase.ThisAssetBundle.mainAsset as TextAsset;
        LoadResourceTreeXml<T, Tk, Ts>(xmlAsset, outList);
        // Releases the bundle by file name once its contents have been copied out.
        AssetBundleManager.Instance.DestroyAssetBundle(xmlFileName);
    }

    System.Collections.IEnumerator LoadTreeXmlCoroutine<T, Tk, Ts>(string xmlFileName, Dictionary<Tk, Ts> outDic)
    {
        AssetBundleBase AssetBase = AssetBundleManager.Instance.GetAssetBundle(xmlFileName);
        if (AssetBase == null)
        {
            yield return StartCoroutine(LoadXmlAsset(xmlFileName));
            AssetBase = AssetBundleManager.Instance.GetAssetBundle(xmlFileName);
        }

        if (AssetBase == null)
        {
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", xmlFileName));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, xmlFileName, () =>
            {
                LoadTreeXml<T, Tk, Ts>(xmlFileName, outDic);
            }, false);

            yield break;
        }
        // Parsing
        TextAsset xmlAsset = AssetBase.ThisAssetBundle.mainAsset as TextAsset;
        LoadResourceTreeXml<T, Tk, Ts>(xmlAsset, outDic);
        AssetBundleManager.Instance.DestroyAssetBundle(xmlFileName);
    }

    /// <summary>
    /// Parses the file with ExtXmlDBHandler into a single root object and adds that root's head
    /// entries to the list.
    /// </summary>
    public void LoadResourceTreeXml<T, Tk, Ts>(TextAsset xmlAsset, List<Ts> outList)
    {
        if (!xmlAsset)
            return;

        using (var streamReader = new System.IO.StreamReader(new System.IO.MemoryStream(xmlAsset.bytes, false), Encoding.UTF8, false, 4096))
        {
            ExtXmlDBHandler handler = new ExtXmlDBHandler();
            var parser = new SmallXmlParser();
            parser.Parse(streamReader, handler);
            // Rows are added only when the parsed root is a T and a TagHeadList. Any other root is
            // ignored without an error.
            if (handler.Data is T)
            {
                T xmlCh = (T)(object)handler.Data;
                if (xmlCh is TagHeadList)
                {
                    System.Type thisType = outList.GetType();
                    // Calling Add through reflection lets the untyped head entries be passed to
                    // the typed list. An entry that cannot be assigned to Ts makes Invoke throw.
                    System.Reflection.MethodInfo theMethod = thisType.GetMethod("Add");

                    TagHeadList tagHeads = xmlCh as TagHeadList;
                    foreach (var tagHead in tagHeads.HeadDataList)
                    {
                        theMethod.Invoke(outList, new object[] { tagHead });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dictionary form of the loader above. Each head entry is added with its own key and value
    /// through a reflective Add.
    /// </summary>
    public void LoadResourceTreeXml<T, Tk, Ts>(TextAsset xmlAsset, Dictionary<Tk, Ts> outDic)
    {
        if (!xmlAsset)
            return;

        using (var streamReader = new System.IO.StreamReader(new System.IO.MemoryStream(xmlAsset.bytes, false), Encoding.UTF8, false, 4096))
        {
            ExtXmlDBHandler handler = new ExtXmlDBHandler();
            var parser = new SmallXmlParser();
            parser.Parse(streamReader, handler);
            if (handler.Data is T)
            {
                T xmlCh = (T)(object)handler.Data;
                // Only a TagHeadDictionary root contributes entries. Any other root leaves the map
                // untouched.
                if (xmlCh is TagHeadDictionary)
                {
                    System.Type thisType = outDic.GetType();
                    System.Reflection.MethodInfo theMethod = thisType.GetMethod("Add");

                    TagHeadDictionary tagHeads = xmlCh as TagHeadDictionary;
                    foreach (var tagHead in tagHeads.HeadDataDictionary)
                    {
                        theMethod.Invoke(outDic, new object[] { tagHead.Key, tagHead.Value });
                    }
                }
            }
        }
    }

    public void LoadBinaryFile<T, K>(string filename, List<T> outList, DBManager.eDB eDBType) where T : IData<K>
    {
        StartCoroutine(BinaryLoadCoroutineList<T, K>(filename, outList, eDBType));
    }

    /// <summary>
    /// Once past the throttle, the file is read synchronously within this same frame.
    /// </summary>
    System.Collections.IEnumerator BinaryLoadCoroutineList<T, K>(string filename, List<T> outList, DBManager.eDB eDBType)where T : IData<K>
    {
		while (multyLoadCnt >= MAX_multyLoadCnt)
            yield return null;
		++multyLoadCnt;
        
        // Raised before loading so that LoadBinary's failure path can lower it again. The
        // completion check below then sees the final state.
        m_arLoadComplete[(int)eDBType] = true;
        this.LoadBinary<T, K>(filename, outList, eDBType);

		--multyLoadCnt;
        CheckCompleteAllLoad();
        yield break;
    }

    public void LoadBinaryFile<T, K>(string filename, Dictionary<K, T> outDic, DBManager.eDB eDBType) where T : IData<K>
    {
        StartCoroutine(BinaryLoadCoroutineList<T, K>(filename, outDic, eDBType));
    }

    System.Collections.IEnumerator BinaryLoadCoroutineList<T, K>(string filename, Dictionary<K, T> outDic, DBManager.eDB eDBType) where T : IData<K>
    {
		while (multyLoadCnt >= MAX_multyLoadCnt)
            yield return null;
		++multyLoadCnt;
        m_arLoadComplete[(int)eDBType] = true;
        this.LoadBinary<T, K>(filename, outDic, eDBType);

		--multyLoadCnt;
        CheckCompleteAllLoad();
        yield break; 
    }

    /// <summary>
    /// Each record comes from a static Read(BinaryReader) on T, until PeekChar reports the end of
    /// the stream. Any failure, including a missing file, clears the table's load flag and queues
    /// a download that retries the load.
    /// </summary>
    private void LoadBinary<T, K>(string filename, List<T> outList, DBManager.eDB eDBType) where T : IData<K>
    {
        try
        {
            var bytes = NGUITools.Load(filename);
            // When Util.IsEncAsset reports the bytes as encrypted, they are decrypted in place
            // before being read.
            if (Util.IsEncAsset(bytes))
            {
                Debug.Log("Enc Text " + filename);
                Cipher.Instance.DecrpytAssetSelf(ref bytes);
            }

            MemoryStream m = new MemoryStream(bytes);
            BinaryReader reader = new BinaryReader(m);

            using (reader)
            {
                // PeekChar returns -1 at the end of the stream, which ends the record loop.
                while (reader.PeekChar() != -1)
                {
                    Type thisType = typeof (T);
                    System.Reflection.MethodInfo theMethod = thisType.GetMethod("Read");
                    // Calls the static Read of T with the reader. Each call has to consume exactly
                    // one record for the next one to start at the right offset.
                    outList.Add((T)theMethod.Invoke(null, new object[] { reader }));
                }
            }

            m.Dispose ();
            m = null;

            Debug.Log(outList.Count);
        }
        catch (Exception )
        {
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", filename));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, filename, () =>
            {
                LoadBinaryFile<T, K>(filename, outList, eDBType);
            }, false);

			// Lowered after the coroutine raised it, so the completion check that follows treats
			// this table as pending until the retry succeeds.
			m_arLoadComplete[(int)eDBType] = false;
        }
    }

    private void LoadBinary<T, K>(string filename, Dictionary<K, T> outDic, DBManager.eDB eDBType) where T : IData<K>
    {
        try
        {
            var bytes = NGUITools.Load(filename);
            if (Util.IsEncAsset(bytes))
            {
                Debug.Log("Enc Text " + filename);
                Cipher.Instance.DecrpytAssetSelf(ref bytes);
            }

            MemoryStream m = new MemoryStream(bytes);
            BinaryReader reader = new BinaryReader(m);

            using (reader)
            {
                while (reader.PeekChar() != -1)
                {
                    Type thisType = typeof(T);
                    System.Reflection.MethodInfo theMethod = thisType.GetMethod("Read");
                    T read = (T)theMethod.Invoke(null, new object[] { reader });
                    // Dictionary.Add throws on a key that is already present, and the catch then
                    // treats this like any other failure. Rows read before that point stay in the
                    // map.
                    outDic.Add(read.Key, read);
                }
            }

            m.Dispose();
            m = null;
        }
        catch (Exception )
        {
            GameObject DownLoadObject = new GameObject(string.Format("DownLoadObject{0}", filename));
            ResourceDownLoadManager.Instance.AddResourceDownLoadComponent(DownLoadObject, filename, () =>
            {
                LoadBinaryFile<T, K>(filename, outDic, eDBType);
            }, false);

			m_arLoadComplete[(int)eDBType] = false;
        }
    }
}
