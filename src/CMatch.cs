/*
 * Extends the base match row with five more integer values and serializes the whole row to and
 * from a binary stream. Write emits the inherited fields first and then the five added ones. Read
 * consumes them in the same order and builds a new CMatch. Both methods must stay in lockstep:
 * adding, removing or reordering a field in one and not the other shifts every later value.
 * CMatchs wraps a list of these rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CMatch : Match
{
    // 멀티
    public int match_number { get; set; }
    public int match_req_bp { get; set; }
    public int match_hero_lv { get; set; }
    public int match_hero { get; set; }
    public int match_player_exp { get; set; }


    #region IData implementation
    /// <summary>
    /// Returns the inherited match_id, which is the same value Write puts first in the stream.
    /// </summary>
    public Int32 Key { get { return this.match_id; } }
    #endregion

    /// <summary>
    /// Writes 50 values with no header or count, so the reader has to know the layout. When the
    /// numeric fields are the 4-byte Int32 values that Read expects, a row takes 48 × 4 = 192 bytes
    /// plus the two strings. BinaryWriter writes each string with a length prefix, so two 3-letter
    /// ASCII ids add 4 bytes each, for 200 bytes in all.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(match_id);
        // match_na_id and match_background are the only strings, and Read takes them with
        // ReadString, so their type and position must not change.
        bw.Write(match_na_id);
        bw.Write(match_background);
        bw.Write(match_weather);
        // The enum goes out as its int value and Read casts it back, so enum members must keep
        // their numbers for stored data to load as before.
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

        // The five values declared in this class follow all the inherited ones, so Read assigns
        // them last.
        bw.Write(this.match_number);
        bw.Write(this.match_req_bp);
        bw.Write(this.match_hero_lv);
        bw.Write(this.match_hero);
        bw.Write(this.match_player_exp);
    }

    public static CMatch Read(BinaryReader br)
    {
        // Object initializer members are assigned in text order, so each ReadInt32 or ReadString
        // consumes the next value exactly as Write produced it. A stream that ends early makes
        // BinaryReader throw instead of returning a partial row.
        CMatch cMatch = new CMatch {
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
            match_number = br.ReadInt32(),
            match_req_bp = br.ReadInt32(),
            match_hero_lv = br.ReadInt32(),
            match_hero = br.ReadInt32(),
            match_player_exp = br.ReadInt32()
        };
        return cMatch;
    }
}

/// <summary>
/// Holds the rows as a plain list, and this wrapper does not check Key values for duplicates.
/// </summary>
public class CMatchs : IDataList<CMatch, int>
{
    public List<CMatch> DataList
    {
        get;
        set;
    }
}
