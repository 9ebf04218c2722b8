/*
 * Serializes one HMatch record to and from a flat binary layout, using fields inherited from
 * Match. After the Int32 id come two strings, then a run of Int32 values. These are the match
 * type, a set of header numbers, the ace skill, skill level and ace id, and thirteen lineup slots
 * each stored level first and id second. The run ends with the reward, open and time-boost values.
 * Read rebuilds an instance by consuming the same sequence, so Write and Read form one contract,
 * and HMatchs holds a loaded list.
 */
using System.IO;
using System.Collections.Generic;

public class HMatch : Match
{
    /// <summary>
    /// BinaryWriter writes each string with a length prefix, so match_na_id and match_background
    /// must not be null, or Write throws ArgumentNullException. This layout carries no match_notice
    /// or chapter_id, unlike SMatch.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(match_id);
        bw.Write(match_na_id);
        bw.Write(match_background);
        bw.Write(match_weather);
        // The enum is written as its Int32 value, so renumbering eMatchType members changes what
        // stored records load as.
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
        // Each slot is stored level first, then id; Read depends on this pairing order.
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
    /// Initializer assignments run top to bottom, so this list is the read order and must stay
    /// aligned with Write line for line. One missing or extra read shifts every later field, and a
    /// stream that ends early throws EndOfStreamException.
    /// </summary>
    public static HMatch Read(BinaryReader br)
    {
        return new HMatch()
        {
            match_id = br.ReadInt32(),
            match_na_id = br.ReadString(),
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
/// List container for loaded HMatch records; DataList stays null until assigned.
/// </summary>
public class HMatchs : IDataList<HMatch, int>
{
    public List<HMatch> DataList { get; set; }
}
