/*
 * Holds one match table row and its binary form: identity, display strings, stamina and reward
 * numbers, an ace with skill data, thirteen player slots each paired with a level, and a float
 * time factor. Write and the static Read list the same 45 values in the same order, and the object
 * initializer in Read assigns in its textual order, which is what makes it consume the stream
 * correctly. Matchs wraps the rows in a list. Each row's Key is match_id.
 */
using System.IO;
using System.Collections.Generic;
//=============================================================================
// class Match
//=============================================================================
// 매치
public class Match : IData<int>
{
    public int match_id { get; set; }                                   // ID
    /// <summary>
    /// Stored only as a Symbol. The string is rebuilt through SymbolExt.GetStrSafe on each get, and
    /// each set creates a new Symbol.
    /// </summary>
    public string match_na_id
    {
        get { return SymbolExt.GetStrSafe(match_na_id_Symbol); }
        set { match_na_id_Symbol = new Symbol(value); }
    }
    public Symbol match_na_id_Symbol { get; private set; } // 팀이름
    public eMatchType match_type { get; set; }              // 매치 종류
    /// <summary>
    /// Neither Write nor Read carries match_notice, so a value set here does not survive a save and
    /// load, and Read leaves it null.
    /// </summary>
    public string match_notice { get; set; }
    /// <summary>
    /// BinaryWriter.Write(string) throws ArgumentNullException on null, so this value must be set
    /// before Write.
    /// </summary>
    public string match_background { get; set; }                        // 배경이미지
	public int match_weather { get; set; }                              // 날씨 
	public int match_req_st { get; set; }                               // 필요한 스테미나.
	public int match_enemy_sp { get; set; }                             // 적 스테미나
	public int match_gold { get; set; }                                 // 보상 골드                       
	public int match_exp { get; set; }                                  // 보상 경험치              			                      
	public int match_score { get; set; }
	public int match_tactics_type { get; set; }
	public int match_player_ace_skill { get; set; }							// 에이스 스킬
    public int match_skill_lv { get; set; }									// 스킬레벨
    public int match_player_ace { get; set; }						//에이스 ID
    /// <summary>
    /// Each slot is a level/ID pair, and both methods put the level first and the ID second. For
    /// example, f1 is written as match_player_f1_lv followed by match_player_f1.
    /// </summary>
    public int match_player_f1_lv { get; set; }						// 필드 선수 1 레벨
    public int match_player_f1 { get; set; }							// 필드 선수 1
    public int match_player_f2_lv { get; set; }							// 필드 선수 2 레벨
    public int match_player_f2 { get; set; }							// 필드 선수 2
    public int match_player_f3_lv { get; set; }						// 필드 선수 3 레벨
    public int match_player_f3 { get; set; }							// 필드 선수 3
    public int match_player_f4_lv { get; set; }						// 필드 선수 4 레벨
    public int match_player_f4 { get; set; }							// 필드 선수 4
    public int match_player_m1_lv { get; set; }						// 필드 선수 5 레벨
    public int match_player_m1 { get; set; }							// 필드 선수 5
    public int match_player_m2_lv { get; set; }						// 필드 선수 6 레벨
    public int match_player_m2 { get; set; }						// 필드 선수 6
    public int match_player_m3_lv { get; set; }						// 필드 선수 7 레벨
    public int match_player_m3 { get; set; }							// 필드 선수 7
    public int match_player_m4_lv { get; set; }						// 필드 선수 8 레벨
    public int match_player_m4 { get; set; }							// 필드 선수 8
    public int match_player_d1_lv { get; set; }						// 필드 선수 9 레벨
    public int match_player_d1 { get; set; }						// 필드 선수 9
    public int match_player_d2_lv { get; set; }						// 필드 선수 10 레벨
    public int match_player_d2 { get; set; }							// 필드 선수 10
    public int match_player_d3_lv { get; set; }						// 필드 선수 11 레벨
    public int match_player_d3 { get; set; }							// 필드 선수 11
    /// <summary>
    /// The d4 pair follows the same level-then-ID order as the other slots.
    /// </summary>
    public int match_player_d4_lv { get; set; }
    public int match_player_d4 { get; set; }
    public int match_player_g_lv { get; set; }						// 골키퍼 레벨 
    public int match_player_g { get; set; }                  // 골키퍼
    public int match_reward { get; set; }							// 보상아이템
    public int match_goal_reward_lv { get; set; }
    public int match_goal_reward { get; set; }
    public int match_open { get; set; }								// 오픈 조건
    /// <summary>
    /// Stored in the stream as a 4-byte single and read back with ReadSingle, so it keeps full
    /// float precision.
    /// </summary>
    public float match_time_boost { get; set; }						// 경기 시간 배속
    /// <summary>
    /// The key is match_id, so two rows with the same match_id share a Key.
    /// </summary>
    public int Key { get { return match_id; } }

    /// <summary>
    /// Writes 45 values: 42 Int32 and one float (172 fixed bytes) plus two length-prefixed strings.
    /// The stream order is not the declaration order: match_background and match_weather come
    /// before match_type.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(match_id);
        bw.Write(match_na_id);
        bw.Write(match_background);
        bw.Write(match_weather);
        // The enum is written as its int value. Read casts it back without a range check, so an
        // undeclared number comes back as an unnamed eMatchType value.
        bw.Write((int)match_type);
        bw.Write(match_req_st);
        bw.Write(match_enemy_sp);
        bw.Write(match_gold);
        bw.Write(match_exp);
        bw.Write(match_score);
        bw.Write(match_tactics_type);
        // The ace block is written as skill, then skill level, then ace ID, before the thirteen
        // player pairs.
        bw.Write(match_player_ace_skill);
        bw.Write(match_skill_lv);
        bw.Write(match_player_ace);
        // The pairs run f1 to f4, m1 to m4, d1 to d4, then g: 26 Int32 in total.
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
        // The reward fields and match_open are written after the lineup.
        bw.Write(match_reward);
        bw.Write(match_goal_reward_lv);
        bw.Write(match_goal_reward);
        bw.Write(match_open);
        // The single float comes last, matching ReadSingle at the end of Read.
        bw.Write(match_time_boost);
    }

    /// <summary>
    /// Reads the 45 values in exactly the order Write emits them. Moving one line here without
    /// moving it in Write shifts every later field.
    /// </summary>
    public static Match Read(System.IO.BinaryReader br)
    {
        return new Match()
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
            match_time_boost = br.ReadSingle(),
        };
    }
}

// 매치 목록
public class Matchs : IDataList<Match, int>
{
    /// <summary>
    /// The constructor leaves DataList null, so the caller must assign it.
    /// </summary>
    public Matchs()
    {
    }

    public List<Match> DataList { get; set; }
}
