/*
 * Plain data row keyed by Fr_id with no binary Read or Write; Friend_Tests only wraps a list of
 * rows.
 */
using System.Collections.Generic;

public class Friend_Test : IData<int>
{
    public int Fr_id { get; set; }
    public string Fr_na_text { get; set; }
    public int Fr_ch_id { get; set; }
    public ushort Fr_ch_lv { get; set; }
    public int Fr_rank { get; set; }

    public int Key { get { return Fr_id; } }
}

public class Friend_Tests : IDataList<Friend_Test, int>
{
    public List<Friend_Test> DataList { get; set; }
}
