/*
 * Describes one collection row: an id, an order, a team id and story text, a color, a reward with
 * a rate, and fourteen player slots. Each slot is a ColPlayerInfo entry in a fixed-size array. The
 * numbered Col_PlayerK_N and _E properties read and write fields of entry K−1 directly, so their
 * setters fill the array instead of separate fields. HasPlayer then searches those entries by
 * their N value. The two string properties are stored as Symbol values that only their own setters
 * can assign.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class Collection : IData<Int32>
{
    public Int32 Col_ID { get; set; }
    public Int32 Col_order { get; set; }

    /// <summary>
    /// Reads go through SymbolExt.GetStrSafe on the stored Symbol. Each set wraps the value in a
    /// new Symbol and replaces the old one.
    /// </summary>
    public string Col_Team_Id
    {
        get { return SymbolExt.GetStrSafe(Col_Team_Id_Symbol); }
        set { Col_Team_Id_Symbol = new Symbol(value); }
    }
    /// <summary>
    /// Because of the private setter, this Symbol changes only through Col_Team_Id.
    /// </summary>
    public Symbol Col_Team_Id_Symbol { get; private set; }

    public eColElement Col_Color { get; set; }

    /// <summary>
    /// Player K maps to array index K−1, so Col_Player1_N/E use slot 0 and Col_Player14_N/E use
    /// slot 13. The N and E properties with the same number share one slot.
    /// </summary>
    public Int32 Col_Player1_N
    {
        get { return ColPlayerInfoList[0].Col_Player_N; }
        set { ColPlayerInfoList[0].Col_Player_N = value; }
    }
    public Int32 Col_Player1_E
    {
        get { return ColPlayerInfoList[0].Col_Player_E; }
        set { ColPlayerInfoList[0].Col_Player_E = value; }
    }
    public Int32 Col_Player2_N
    {
        get { return ColPlayerInfoList[1].Col_Player_N; }
        set { ColPlayerInfoList[1].Col_Player_N = value; }
    }
    public Int32 Col_Player2_E
    {
        get { return ColPlayerInfoList[1].Col_Player_E; }
        set { ColPlayerInfoList[1].Col_Player_E = value; }
    }
    public Int32 Col_Player3_N
    {
        get { return ColPlayerInfoList[2].Col_Player_N; }
        set { ColPlayerInfoList[2].Col_Player_N = value; }
    }
    public Int32 Col_Player3_E
    {
        get { return ColPlayerInfoList[2].Col_Player_E; }
        set { ColPlayerInfoList[2].Col_Player_E = value; }
    }
    public Int32 Col_Player4_N
    {
        get { return ColPlayerInfoList[3].Col_Player_N; }
        set { ColPlayerInfoList[3].Col_Player_N = value; }
    }
    public Int32 Col_Player4_E
    {
        get { return ColPlayerInfoList[3].Col_Player_E; }
        set { ColPlayerInfoList[3].Col_Player_E = value; }
    }
    public Int32 Col_Player5_N
    {
        get { return ColPlayerInfoList[4].Col_Player_N; }
        set { ColPlayerInfoList[4].Col_Player_N = value; }
    }
    public Int32 Col_Player5_E
    {
        get { return ColPlayerInfoList[4].Col_Player_E; }
        set { ColPlayerInfoList[4].Col_Player_E = value; }
    }
    public Int32 Col_Player6_N
    {
        get { return ColPlayerInfoList[5].Col_Player_N; }
        set { ColPlayerInfoList[5].Col_Player_N = value; }
    }
    public Int32 Col_Player6_E
    {
        get { return ColPlayerInfoList[5].Col_Player_E; }
        set { ColPlayerInfoList[5].Col_Player_E = value; }
    }
    public Int32 Col_Player7_N
    {
        get { return ColPlayerInfoList[6].Col_Player_N; }
        set { ColPlayerInfoList[6].Col_Player_N = value; }
    }
    public Int32 Col_Player7_E
    {
        get { return ColPlayerInfoList[6].Col_Player_E; }
        set { ColPlayerInfoList[6].Col_Player_E = value; }
    }
    /// <summary>
    /// Like every numbered pair, these touch only slot 7, so setting Col_Player8_N leaves that
    /// slot's E value unchanged.
    /// </summary>
    public Int32 Col_Player8_N
    {
        get { return ColPlayerInfoList[7].Col_Player_N; }
        set { ColPlayerInfoList[7].Col_Player_N = value; }
    }
    public Int32 Col_Player8_E
    {
        get { return ColPlayerInfoList[7].Col_Player_E; }
        set { ColPlayerInfoList[7].Col_Player_E = value; }
    }
    public Int32 Col_Player9_N
    {
        get { return ColPlayerInfoList[8].Col_Player_N; }
        set { ColPlayerInfoList[8].Col_Player_N = value; }
    }
    public Int32 Col_Player9_E
    {
        get { return ColPlayerInfoList[8].Col_Player_E; }
        set { ColPlayerInfoList[8].Col_Player_E = value; }
    }
    public Int32 Col_Player10_N
    {
        get { return ColPlayerInfoList[9].Col_Player_N; }
        set { ColPlayerInfoList[9].Col_Player_N = value; }
    }
    public Int32 Col_Player10_E
    {
        get { return ColPlayerInfoList[9].Col_Player_E; }
        set { ColPlayerInfoList[9].Col_Player_E = value; }
    }
    public Int32 Col_Player11_N
    {
        get { return ColPlayerInfoList[10].Col_Player_N; }
        set { ColPlayerInfoList[10].Col_Player_N = value; }
    }
    public Int32 Col_Player11_E
    {
        get { return ColPlayerInfoList[10].Col_Player_E; }
        set { ColPlayerInfoList[10].Col_Player_E = value; }
    }
    public Int32 Col_Player12_N
    {
        get { return ColPlayerInfoList[11].Col_Player_N; }
        set { ColPlayerInfoList[11].Col_Player_N = value; }
    }
    public Int32 Col_Player12_E
    {
        get { return ColPlayerInfoList[11].Col_Player_E; }
        set { ColPlayerInfoList[11].Col_Player_E = value; }
    }
    public Int32 Col_Player13_N
    {
        get { return ColPlayerInfoList[12].Col_Player_N; }
        set { ColPlayerInfoList[12].Col_Player_N = value; }
    }
    public Int32 Col_Player13_E
    {
        get { return ColPlayerInfoList[12].Col_Player_E; }
        set { ColPlayerInfoList[12].Col_Player_E = value; }
    }
    public Int32 Col_Player14_N
    {
        get { return ColPlayerInfoList[13].Col_Player_N; }
        set { ColPlayerInfoList[13].Col_Player_N = value; }
    }
    public Int32 Col_Player14_E
    {
        get { return ColPlayerInfoList[13].Col_Player_E; }
        set { ColPlayerInfoList[13].Col_Player_E = value; }
    }

    /// <summary>
    /// Fixed at 14 entries to match the fourteen numbered property pairs. Replacing the array with
    /// a shorter one makes the higher-numbered properties throw.
    /// </summary>
    public ColPlayerInfo[] ColPlayerInfoList = new ColPlayerInfo[14];

    public eMissionRewardType Col_Reword { get; set; }
    public Int32 Col_Rewordrate { get; set; }

    public string Col_Team_Story
    {
        get { return SymbolExt.GetStrSafe(Col_Team_Story_Symbol); }
        set { Col_Team_Story_Symbol = new Symbol(value); }
    }
    /// <summary>
    /// Like Col_Team_Id_Symbol, this is assigned only through the Col_Team_Story setter.
    /// </summary>
    public Symbol Col_Team_Story_Symbol { get; private set; }

    /// <summary>
    /// Scans the entries in order and compares only Col_Player_N; Col_Player_E plays no part. For
    /// example, charNum 1005 stored in slot 4 returns true after five checks, and a value found in
    /// no slot returns false after all fourteen.
    /// </summary>
    public bool HasPlayer( int charNum ) {
        foreach( ColPlayerInfo colPInfo in ColPlayerInfoList ) {
            if( colPInfo.Col_Player_N == charNum ) {
                return true;
            }
        }
        return false;
    }

    #region IData implementation
    /// <summary>
    /// Keyed by Col_ID; Col_order is a separate field and does not affect the key.
    /// </summary>
    public Int32 Key { get { return Col_ID; } }
    #endregion
}

public class Collections : IDataList<Collection, Int32>
{
    public List<Collection> DataList { get; set; }
}
