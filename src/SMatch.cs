/*
 * Serializes one SMatch record, a Match plus a chapter_id, to and from a flat binary layout. Its
 * order differs from HMatch and RMatch: chapter_id and the match_notice string sit between
 * match_na_id and match_background. After those, the shared Int32 sequence follows unchanged.
 * Write and Read must stay aligned field for field, and SMatchs holds a loaded list.
 */
using System.IO;
using System.Collections.Generic;

public class SMatch : Match
{
    /// <summary>
    /// Stored third in the record, right after match_na_id, rather than at the end as RMatch's
    /// extra fields are.
    /// </summary>
    public int chapter_id { get; set; }

    /// <summary>
    /// Three strings go out length-prefixed: match_na_id, match_notice and match_background. If any
    /// of them is null, BinaryWriter throws ArgumentNullException after the earlier fields have
    /// already been written.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(match_id);
        bw.Write(match_na_id);
        bw.Write(chapter_id);
        bw.Write(match_notice);
        bw.Write(match_background);
        bw.Write(match_weather);
        // Enum stored as its Int32 value; Read casts it back without a range check.
        bw.Write((int)match_type);
        bw.Write(match_req_st);
        bw.Write(match_enemy_sp);
        bw.Write(match_gold);
        bw.Write(match_exp);
        bw.Write(match_score);
        bw.Write(match_tactics_type);
        bw.Write(match_player_ace_skill);
        bw.Write(match_skill_lv);
        bw.Write(match_player_ace);
        // Thirteen lineup slots follow, each stored as level then id.
        bw.Write(match_player_f1_lv);
        bw.Write(match_player_f1);
        bw.Write(match_player_f2_lv);
        bw.Write(match_player_f2);
        bw.Write(match_player_f3_lv);
        bw.Write(match_player_f3);
        bw.Write(match_player_f4_lv);
        bw.Write(match_player_f4);
        bw.Write(match_player_m1_lv);
        bw.Write(match_player_m1);
        bw.Write(match_player_m2_lv);
        bw.Write(match_player_m2);
        bw.Write(match_player_m3_lv);
        bw.Write(match_player_m3);
        bw.Write(match_player_m4_lv);
        bw.Write(match_player_m4);
        bw.Write(match_player_d1_lv);
        bw.Write(match_player_d1);
        bw.Write(match_player_d2_lv);
        bw.Write(match_player_d2);
        bw.Write(match_player_d3_lv);
        bw.Write(match_player_d3);
        bw.Write(match_player_d4_lv);
        bw.Write(match_player_d4);
        bw.Write(match_player_g_lv);
        bw.Write(match_player_g);
        bw.Write(match_reward);
        bw.Write(match_goal_reward_lv);
        bw.Write(match_goal_reward);
        bw.Write(match_open);
        bw.Write(match_time_boost);
    }

    /// <summary>
    /// Reads in initializer order, which must mirror Write. A reader positioned on an HMatch or
    /// RMatch record would take the first bytes of its match_background string as chapter_id and
    /// misalign every later field.
    /// </summary>
    public static SMatch Read(BinaryReader br)
    {
        return new SMatch()
        {
            match_id = br.ReadInt32(),
            match_na_id = br.ReadString(),
            chapter_id = br.ReadInt32(),
            match_notice = br.ReadString(),
            match_background = br.ReadString(),
            match_weather = br.ReadInt32(),
            match_type = (eMatchType)br.ReadInt32(),
            match_req_st = br.ReadInt32(),
            match_enemy_sp = br.ReadInt32(),
            match_gold = br.ReadInt32(),
            match_exp = br.ReadInt32(),
            match_score = br.ReadInt32(),
            match_tactics_type = br.ReadInt32(),
            match_player_ace_skill = br.ReadInt32(),
            match_skill_lv = br.ReadInt32(),
            match_player_ace = br.ReadInt32(),
            match_player_f1_lv = br.ReadInt32(),
            match_player_f1 = br.ReadInt32(),
            match_player_f2_lv = br.ReadInt32(),
            match_player_f2 = br.ReadInt32(),
            match_player_f3_lv = br.ReadInt32(),
            match_player_f3 = br.ReadInt32(),
            match_player_f4_lv = br.ReadInt32(),
            match_player_f4 = br.ReadInt32(),
            match_player_m1_lv = br.ReadInt32(),
            match_player_m1 = br.ReadInt32(),
            match_player_m2_lv = br.ReadInt32(),
            match_player_m2 = br.ReadInt32(),
            match_player_m3_lv = br.ReadInt32(),
            match_player_m3 = br.ReadInt32(),
            match_player_m4_lv = br.ReadInt32(),
            match_player_m4 = br.ReadInt32(),
            match_player_d1_lv = br.ReadInt32(),
            match_player_d1 = br.ReadInt32(),
            match_player_d2_lv = br.ReadInt32(),
            match_player_d2 = br.ReadInt32(),
            match_player_d3_lv = br.ReadInt32(),
            match_player_d3 = br.ReadInt32(),
            match_player_d4_lv = br.ReadInt32(),
            match_player_d4 = br.ReadInt32(),
            match_player_g_lv = br.ReadInt32(),
            match_player_g = br.ReadInt32(),
            match_reward = br.ReadInt32(),
            match_goal_reward_lv = br.ReadInt32(),
            match_goal_reward = br.ReadInt32(),
            match_open = br.ReadInt32(),
            match_time_boost = br.ReadInt32()
        };
    }
}

/// <summary>
/// List container for loaded SMatch records; DataList stays null until assigned.
/// </summary>
public class SMatchs : IDataList<SMatch, int>
{
    public List<SMatch> DataList { get; set; }
}
