/*
 * Base panel for one group of profile statistics. Subclasses answer IsThisGroup for the ePROFILE
 * values they show. SetPlayItem then finds the child row named for that value under the panel's
 * own transform and writes a localized title and a formatted value into its labels. SetPlayEnd is
 * a hook that runs after all values have been offered.
 */
using UnityEngine;

public class ProfilePlayBase : MonoBehaviour
{
	/// <summary>
	/// This returns false, so a plain ProfilePlayBase takes no entries from ProfilePlay.
	/// </summary>
	public virtual bool IsThisGroup(ePROFILE eType)
	{
		return false;
	}

	/// <summary>
	/// Returns this panel when it owns eType, otherwise null. Subclasses keep this behaviour by
	/// delegating here.
	/// </summary>
	protected virtual ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		if (this.IsThisGroup(eType))
		{
			return this;
		}
		return null;
	}

	public virtual void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		// m_transform is set here because GetParent reads it. GetParent called before any
		// SetPlayItem would find the field still null.
		this.m_transform = base.transform;
		Transform parent = this.GetParent(eType);
		// A value type with no row under this panel is skipped without error.
		if (parent != null)
		{
			// Transform.Find returns null for a missing child, so each row needs children named
			// exactly "LabelType" and "LabelValue", or GetComponent is called on null.
			parent.Find("LabelType").GetComponent<UILabel>().text = this.GetTitle(eType);
			parent.Find("LabelValue").GetComponent<UILabel>().text = this.GetValue(eType, nValue);
		}
	}

	/// <summary>
	/// ProfilePlay calls this once after every value has been offered. Only panels that derive
	/// extra rows override it.
	/// </summary>
	public virtual void SetPlayEnd()
	{
	}

	/// <summary>
	/// Maps each value type to a child name under m_transform, and unlisted types return null.
	/// Names repeat, such as "Gold" for both GOLD and ARENA_GOLD and "GP" for both HONOR and
	/// ARENA_GP. They do not clash because each type is looked up under the panel that owns it.
	/// This method is non-virtual, so SetPlayItem always uses this mapping.
	/// </summary>
	protected Transform GetParent(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.GOLD:
			return this.m_transform.Find("Gold");
		case ePROFILE.HONOR:
			return this.m_transform.Find("GP");
		case ePROFILE.MATCH:
			return this.m_transform.Find("PlayCount");
		case ePROFILE.RAID:
			return this.m_transform.Find("CompleteRaid");
		case ePROFILE.MISSION:
			return this.m_transform.Find("MissionCount");
		case ePROFILE.S_MISSION:
			return this.m_transform.Find("SMissionCount");
		case ePROFILE.CARD:
			return this.m_transform.Find("CardCount");
		case ePROFILE.MANAGER:
			return this.m_transform.Find("ManagerCount");
		case ePROFILE.SUPER_RARE:
			return this.m_transform.Find("SuperRareCount");
		case ePROFILE.LEAGUE:
			return this.m_transform.Find("Normal");
		case ePROFILE.CHALLENGE:
			return this.m_transform.Find("Mode");
		case ePROFILE.COLO_HIGH_MATCH:
			return this.m_transform.Find("Match");
		case ePROFILE.COLO_HIGH_SCORE:
			return this.m_transform.Find("Score");
		case ePROFILE.INTERATION_RANKING:
			return this.m_transform.Find("Ranking");
		case ePROFILE.INTERATION_BESTSCORE:
			return this.m_transform.Find("BestScore");
		case ePROFILE.INTERATION_TOURNAMENT:
			return this.m_transform.Find("Tournament");
		case ePROFILE.ARENA_WIN_COUNT:
			return this.m_transform.Find("WinCount");
		case ePROFILE.ARENA_MAX_WIN_COUNT:
			return this.m_transform.Find("MaxVictories");
		case ePROFILE.ARENA_GOLD:
			return this.m_transform.Find("Gold");
		case ePROFILE.ARENA_GP:
			return this.m_transform.Find("GP");
		case ePROFILE.INTERATION_BESTLEAGUE:
			return this.m_transform.Find("BestLeague");
		case ePROFILE.COLLECTION_RATE:
			return this.m_transform.Find("CollectionCount");
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns the localized row title for each type, or an empty string for unlisted types.
	/// </summary>
	protected string GetTitle(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.GOLD:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_gold_title");
		case ePROFILE.HONOR:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_honor_title");
		case ePROFILE.MATCH:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_max_game_title");
		case ePROFILE.RAID:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_raid_title");
		case ePROFILE.MISSION:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_mission_title");
		case ePROFILE.S_MISSION:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_day_mission_title");
		case ePROFILE.CARD:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_get_title");
		case ePROFILE.MANAGER:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_manager_title");
		case ePROFILE.SUPER_RARE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_superrare_title");
		case ePROFILE.LEAGUE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_normal_title");
		case ePROFILE.CHALLENGE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_challenge_title");
		case ePROFILE.COLO_HIGH_MATCH:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_game_title");
		case ePROFILE.COLO_HIGH_SCORE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_score_title");
		case ePROFILE.INTERATION_RANKING:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_ranking_title");
		case ePROFILE.INTERATION_BESTSCORE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_best_grade_title");
		case ePROFILE.INTERATION_TOURNAMENT:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_tournament_title");
		case ePROFILE.ARENA_WIN_COUNT:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_win_title");
		case ePROFILE.ARENA_MAX_WIN_COUNT:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_successive_title");
		case ePROFILE.ARENA_GOLD:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_gold_get");
		case ePROFILE.ARENA_GP:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_gp_get");
		case ePROFILE.INTERATION_BESTLEAGUE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_best_league_title");
		case ePROFILE.COLLECTION_RATE:
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_collection_title");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Most types format nValue into a localized template as its only argument. Unlisted types give
	/// an empty string.
	/// </summary>
	protected string GetValue(ePROFILE eType, ulong nValue)
	{
		switch (eType)
		{
		case ePROFILE.GOLD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_gold"), nValue);
		case ePROFILE.HONOR:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_honor"), nValue);
		case ePROFILE.MATCH:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_max_game"), nValue);
		case ePROFILE.RAID:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_raid"), nValue);
		case ePROFILE.MISSION:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_mission"), nValue);
		case ePROFILE.S_MISSION:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_day_mission"), nValue);
		case ePROFILE.CARD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_get"), nValue);
		case ePROFILE.MANAGER:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_manager"), nValue);
		case ePROFILE.SUPER_RARE:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_superrare"), nValue);
		case ePROFILE.LEAGUE:
		{
			// LEAGUE reads nValue, narrowed to int, as a normal-content chapter id and shows that
			// chapter's name. An unknown chapter gives an empty string.
			Chapter gameChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter((int)nValue, eCONTENT.NORMAL, null);
			if (gameChapter == null)
			{
				return string.Empty;
			}
			return SingletonBehaviour<DBManager>.Instance.GetText(gameChapter.chapter_na_id_Symbol);
		}
		case ePROFILE.CHALLENGE:
			// CHALLENGE ignores nValue and always shows the fixed "ui_profile_league_nothing"
			// text.
			return SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_league_nothing");
		case ePROFILE.COLO_HIGH_MATCH:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_game"), nValue);
		case ePROFILE.COLO_HIGH_SCORE:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_score"), nValue);
		case ePROFILE.INTERATION_RANKING:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_ranking"), nValue);
		case ePROFILE.INTERATION_BESTSCORE:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_best_grade"), nValue);
		case ePROFILE.INTERATION_TOURNAMENT:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_tournament"), nValue);
		case ePROFILE.ARENA_WIN_COUNT:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_win"), nValue);
		case ePROFILE.ARENA_MAX_WIN_COUNT:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_successive"), nValue);
		case ePROFILE.ARENA_GOLD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_gold"), nValue);
		case ePROFILE.ARENA_GP:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_gp"), nValue);
		case ePROFILE.INTERATION_BESTLEAGUE:
			// BESTLEAGUE reads nValue as a league id and takes the name from PVPManager instead of
			// from a template.
			return Singleton<PVPManager>.Instance.GetLeagueName((int)nValue);
		case ePROFILE.COLLECTION_RATE:
			// The collection rate arrives as a whole percentage and is passed to the template as a
			// float. ProfilePlayCard supplies this value.
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_collection"), (float)nValue);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Assigned on each SetPlayItem call and null until the first one.
	/// </summary>
	protected Transform m_transform;

	/// <summary>
	/// ProfilePlay writes this before offering any value, and ProfilePlayCard.SetPlayEnd reads it.
	/// </summary>
	public int m_CollectionCount;
}
