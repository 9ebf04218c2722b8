/*
 * Extends Match with two extra Int32 fields, match_supporter and match_hero, and serializes the
 * result in the same layout as HMatch followed by those two values. SetRaidLv sets every occupied
 * lineup slot to one shared level while empty slots stay at zero. Write and Read must keep an
 * identical field order, and RMatchs holds a loaded list.
 */
using System.IO;
using System.Collections.Generic;

public class RMatch : Match
{
    /// <summary>
    /// Serialized after match_time_boost as one of the last two values of the record.
    /// </summary>
    public int match_supporter { get; set; }
    public int match_hero { get; set; }

    /// <summary>
    /// Sets all thirteen lineup levels at once: a slot whose level is above zero takes lv, and any
    /// other slot gets 0. Example: with f1 at level 3 and f2 at level 0, SetRaidLv(20) gives f1 20
    /// and f2 0. Unit ids, match_skill_lv and match_goal_reward_lv are left unchanged. Calling it
    /// with lv of 0 or less makes every slot fail the test afterwards, so a later call leaves them
    /// all at 0.
    /// </summary>
    public void SetRaidLv(int lv)
    {
        // The slot's current level is the only occupancy test; a negative stored level counts as
        // empty and becomes 0.
        match_player_f1_lv = match_player_f1_lv > 0 ? lv : 0;
        match_player_f2_lv = match_player_f2_lv > 0 ? lv : 0;
        match_player_f3_lv = match_player_f3_lv > 0 ? lv : 0;
        match_player_f4_lv = match_player_f4_lv > 0 ? lv : 0;
        match_player_m1_lv = match_player_m1_lv > 0 ? lv : 0;
        match_player_m2_lv = match_player_m2_lv > 0 ? lv : 0;
        match_player_m3_lv = match_player_m3_lv > 0 ? lv : 0;
        match_player_m4_lv = match_player_m4_lv > 0 ? lv : 0;
        match_player_d1_lv = match_player_d1_lv > 0 ? lv : 0;
        match_player_d2_lv = match_player_d2_lv > 0 ? lv : 0;
        match_player_d3_lv = match_player_d3_lv > 0 ? lv : 0;
        match_player_d4_lv = match_player_d4_lv > 0 ? lv : 0;
        match_player_g_lv = match_player_g_lv > 0 ? lv : 0;
    }

    /// <summary>
    /// Uses the same field order as HMatch.Write with match_supporter and match_hero appended, so
    /// an RMatch record is two Int32 values longer and neither kind can be read with the other's
    /// Read. A null match_na_id or match_background makes the string writes throw.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(match_id);
        bw.Write(match_na_id);
        bw.Write(match_background);
        bw.Write(match_weather);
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
        bw.Write(match_supporter);
        bw.Write(match_hero);
    }

    /// <summary>
    /// Consumes values in initializer order, matching Write exactly; the final two reads fill the
    /// fields RMatch adds. The levels loaded here are the ones SetRaidLv later tests against zero.
    /// </summary>
    public static RMatch Read(BinaryReader br)
    {
        return new RMatch()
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
            match_time_boost = br.ReadInt32(),
            match_supporter = br.ReadInt32(),
            match_hero = br.ReadInt32()
        };
    }
}

/// <summary>
/// List container for loaded RMatch records.
/// </summary>
public class RMatchs : IDataList<RMatch, int>
{
    public List<RMatch> DataList { get; set; }
}
