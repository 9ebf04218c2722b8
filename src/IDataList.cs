/*
 * Exposes the records of type T, each keyed by K, as a list.
 */
using System.Collections.Generic;

public interface IDataList<T, K> where T : IData<K>
{
	List<T> DataList
	{
		get;
	}
}
