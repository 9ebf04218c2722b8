/*
 * Holds the full list of Position rows, keyed by eChExpertPosition.
 */
using System.Collections.Generic;

public class Positions : IDataList<Position, eChExpertPosition>
{
    #region Field of Data Table
    public List<Position> DataList { get; set; }
    #endregion Field of Data Table
}
