/*
 * Plain buff record whose Key is buff_id, with BuffItems wrapping a list of such records.
 */
using System.Collections.Generic;

public class BuffItem : IData<int>
{
	public int buff_id { get; set; }
	public int buff_type { get; set; }
	public int buff_multiple { get; set; }
	public int buff_time { get; set; }
	public int buff_target { get; set; }


	public int Key { get { return this.buff_id; }}
}

public class BuffItems : IDataList<BuffItem, int>
{
	public List<BuffItem> DataList { get; set; }
}
