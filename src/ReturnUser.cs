/*
 * ReturnUser adds nothing to Dailyevent; ReturnUsers holds a list of them.
 */
using System.Collections.Generic;

public class ReturnUser: Dailyevent
{
}

public class ReturnUsers : IDataList<ReturnUser, int>
{
	public List<ReturnUser> DataList { get; set; }
}
