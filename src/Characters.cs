/*
 * Holds the full list of Character rows for the IDataList contract.
 */
using System.Collections.Generic;

public class Characters : IDataList<Character, int>
{
    #region Field of Data Table
    public List<Character> DataList { get; set; }
    #endregion Field of Data Table
}
